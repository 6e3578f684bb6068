using UnityEngine;

/// <summary>
/// The saving tutorial: a tip on where the game is saved; clicking it closes the panel.
/// </summary>
public class Panel_tutorial_Save : MonoBehaviour
{
    public UILabel tipLab;
    public GameObject btnClose;

    void Awake()
    {
        UIEventListener.Get(btnClose).onClick = go => GameUIControl.Instance.DeletePanel(gameObject);
    }

    public void PlayTutorial()
    {
        tipLab.text = Localization.Get("k_m_tut_save");
    }
}
