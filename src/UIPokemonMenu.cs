using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The party panel: a line per pokemon of the party; its return button closes it.
/// </summary>
public class UIPokemonMenu : UISingleton<UIPokemonMenu>
{
    public UILabel listLab;
    public GameObject returnBtn;

    private Action back;

    void Awake()
    {
        _instance = this;
        UIEventListener.Get(returnBtn).onClick = go =>
        {
            GameUIControl.Instance.DeletePanel(gameObject);
            LogicHelper.ExcuteCB(back);
        };
    }

    public void OpenMenu()
    {
        List<string> lines = new List<string>();
        foreach (PokemonData pd in DataManager.I.currData.GetPokemons())
        {
            lines.Add(string.Format("{0} Lv{1} {2}/{3}", pd.GetDatabase().GetName(), pd.lv, pd.hp, pd.GetAbility().health));
        }
        listLab.text = string.Join("\n", lines.ToArray());
    }

    public void SetReturnBtnCallBack(Action back)
    {
        this.back = back;
    }
}
