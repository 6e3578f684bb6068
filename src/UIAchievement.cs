using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The achievement panel.
/// </summary>
public class UIAchievement : UISingleton<UIAchievement>
{
    public void AddAchiPoint(List<int> awardIds, List<int> amounts)
    {
        throw new System.NotImplementedException();
    }

    public void ChangeItemSprite(UISprite back)
    {
        throw new System.NotImplementedException();
    }

    public void ChangeMark()
    {
        throw new System.NotImplementedException();
    }
}
