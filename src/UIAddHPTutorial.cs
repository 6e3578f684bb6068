using UnityEngine;

/// <summary>
/// The healing tutorial's tips; while one shows, the player may move and press A (at the healer).
/// </summary>
public class UIAddHPTutorial : UISingleton<UIAddHPTutorial>
{
    public UILabel tipLab;

    void Awake()
    {
        _instance = this;
    }

    public void ShowTip(int step)
    {
        tipLab.text = Localization.Get("k_m_tut_hp" + step);
        GameUIControl.Instance.AllowControl();
    }
}
