/*
 * Shows the area name, and switches the HUD on or off together with the main and control panels.
 */
using UnityEngine;

/// <summary>
/// The HUD: the area name, the mission log's button and the roots of the main panels.
/// </summary>
public class Panel_Information : UISingleton<Panel_Information>
{
    public UILabel labAreaName;
    public GameObject btnMission;

    void Awake()
    {
        UIEventListener.Get(btnMission).onClick = go =>
        {
            // The mission button shows the money bar, then loads the mission menu and refreshes
            // all of its panels.
            UISingleton<Panel_Money>.Instance.Show(true, 0f);
            GameUIControl.Instance.LoadUI("UIMissionMenu").GetComponent<UIMissionMenu>().UpdateAllPanel();
        };
    }

    public void SetAreaName(string name)
    {
        labAreaName.text = name;
    }

    public void Open_RootAll()
    {
        SetRoots(true);
    }

    public void Close_RootAll()
    {
        SetRoots(false);
    }

    void SetRoots(bool show)
    {
        root.SetActive(show);
        // Panel_Main and Panel_Control are each checked for null, so the HUD can still be toggled
        // when either one is missing.
        if (Panel_Main.Instance != null)
        {
            Panel_Main.Instance.ShowUI(show);
        }
        if (Panel_Control.Instance != null)
        {
            Panel_Control.Instance.ShowUI(show);
        }
    }
}
