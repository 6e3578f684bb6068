using UnityEngine;

/// <summary>
/// The HUD: the area name and the roots of the main panels.
/// </summary>
public class Panel_Information : UISingleton<Panel_Information>
{
    public void SetAreaName(string name)
    {
        throw new System.NotImplementedException();
    }

    public void Open_RootAll()
    {
        throw new System.NotImplementedException();
    }

    public void Close_RootAll()
    {
        throw new System.NotImplementedException();
    }
}
