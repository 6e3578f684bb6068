/*
 * Lists, one line each, the skills that each pokemon in a battle result learned, and hands the
 * button click to a callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the skills the pokemons learned in a battle; its button closes it.
/// </summary>
public class Panel_GetNewSkill : MonoBehaviour
{
    public UILabel skillLab;
    public GameObject okBtn;

    private Action onClosed;

    void Awake()
    {
        UIEventListener.Get(okBtn).onClick = go =>
        {
            // The callback is taken and cleared before it runs, so repeated clicks call it only
            // once; the panel itself is not hidden here.
            Action closed = onClosed;
            onClosed = null;
            LogicHelper.ExcuteCB(closed);
        };
    }

    public void Show(List<GetNewSkillUIInfo> infos, Action onClosed)
    {
        this.onClosed = onClosed;
        List<string> lines = new List<string>();
        foreach (GetNewSkillUIInfo info in infos)
        {
            string pkmName = info.target.GetDatabase().GetName();
            foreach (SkillData sk in info.skillLearned)
            {
                // The localized text receives the pokemon's name as {0} and the skill's name as
                // {1}.
                lines.Add(string.Format(Localization.Get("battle_learned"), pkmName, sk.GetDatabase().GetName()));
            }
        }
        skillLab.text = string.Join("\n", lines.ToArray());
    }
}
