using System;
using UnityEngine;

/// <summary>
/// The exp-sharing tutorial: its tips one after another, the next on each click, then done.
/// </summary>
public class UIAllotExpTutorial : MonoBehaviour
{
    private const int Tips = 3;

    public UILabel tipLab;
    public GameObject btnNext;

    private int tip;
    private Action done;

    void Awake()
    {
        UIEventListener.Get(btnNext).onClick = go => Next();
    }

    public void PlayIt(Action done)
    {
        this.done = done;
        tip = 1;
        tipLab.text = Localization.Get("k_m_tut_exp" + tip);
    }

    private void Next()
    {
        if (done == null)
        {
            return;
        }
        if (tip < Tips)
        {
            tip++;
            tipLab.text = Localization.Get("k_m_tut_exp" + tip);
            return;
        }
        Action cb = done;
        done = null;
        cb();
    }
}
