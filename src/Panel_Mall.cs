using UnityEngine;

/// <summary>
/// The mall: the entries of a group, bought with gold, diamonds or (through billing) real money.
/// </summary>
public class Panel_Mall : UISingleton<Panel_Mall>
{
    public static bool openbg;

    public void Show(Mall.GroupType group, bool show)
    {
        throw new System.NotImplementedException();
    }
}
