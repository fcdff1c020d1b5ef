/*
 * Shows and hides the loading panel of the scene's UILoadLevel, found on first use.
 */
using Game.Frame;
using UnityEngine;

public class UILoadLevel : SingletonMono<UILoadLevel>
{
    public GameObject panel;

    public static void Show()
    {
        Instance.panel.SetActive(true);
    }

    public static void Hide()
    {
        Instance.panel.SetActive(false);
    }
}
