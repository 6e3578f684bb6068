using UnityEngine;

/// <summary>
/// The copy-boss panel.
/// </summary>
public class Panel_CopyBoss : UISingleton<Panel_CopyBoss>
{
    public void IsTheFirstPassToBattle(int index)
    {
        throw new System.NotImplementedException();
    }

    public void UpdatePanel(int from, int to)
    {
        throw new System.NotImplementedException();
    }
}
