using UnityEngine;

/// <summary>
/// The gold and diamond bar.
/// </summary>
public class Panel_Money : UISingleton<Panel_Money>
{
    public void Show(bool show = true, float delay = 0f)
    {
        throw new System.NotImplementedException();
    }
}
