using UnityEngine;

/// <summary>
/// The healing tutorial's tips.
/// </summary>
public class UIAddHPTutorial : UISingleton<UIAddHPTutorial>
{
    public void ShowTip(int step)
    {
        throw new System.NotImplementedException();
    }
}
