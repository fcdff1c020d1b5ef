/*
 * Shows the panel of the scene's UIGamePlay, found on first use.
 */
using Game.Frame;
using UnityEngine;

public class UIGamePlay : SingletonMono<UIGamePlay>
{
    public GameObject panel;

    public static void Show()
    {
        Instance.panel.SetActive(true);
    }
}
