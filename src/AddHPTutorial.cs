using System;
using UnityEngine;

/// <summary>
/// The healing-machine tutorial: while open, the healer's click goes to it.
/// </summary>
public class AddHPTutorial : MonoSingleton<AddHPTutorial>
{
    public bool isOpen;
    public Action callback;

    public void ClickOne()
    {
        isOpen = false;
        GameUIControl.Instance.NotAllowControl();
        DataManager.I.currData.ResetAllHpAndPP();
        UIAddHPTutorial tips = UISingleton<UIAddHPTutorial>.Instance;
        if (tips != null)
        {
            GameUIControl.Instance.DeletePanel(tips.gameObject);
        }
        Action cb = callback;
        callback = null;
        LogicHelper.ExcuteCB(cb);
    }
}
