/*
 * Holds static state that scripts read and write without references to each other: tuning values,
 * the game-over and control-lock flags, the current hero and its input manager, and a helper that
 * switches every collider under GameManager's tower container.
 */
using DiasGames.ThirdPersonSystem;
using UnityEngine;

// What the scripts share.
public static class Modules
{
    public static int maxFloor = 20;
    public static float distanBonus = 10;
    public static int coinDistanBonus = 1;

    public static bool gameOver, lockControll;
    public static int indexScene, typeHold;
    public static GameObject myHeroNow;
    public static UnityInputManager inputManager;
    public static Vector3 pointBeforeHero;

    // Switches every collider of the tower on or off.
    public static void SetCollider(bool enabled)
    {
        foreach (Collider collider in GameManager.Instance.containFloor.GetComponentsInChildren<Collider>())
        {
            collider.enabled = enabled;
        }
    }
}
