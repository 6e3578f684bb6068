/*
 * Rebuilds one clickable label row per party pokemon each time OpenMenu runs, showing its name,
 * level and current/max HP. Clicking a row stores that pokemon in UIAbilityMenu.current and opens
 * Panel_Details. The return button deletes the panel and then runs the callback given to
 * SetReturnBtnCallBack.
 */
using System;
using UnityEngine;

/// <summary>
/// The party panel: a row per pokemon of the party (clicking one shows its stats panel,
/// Panel_Details); its return button closes it.
/// </summary>
public class UIPokemonMenu : UISingleton<UIPokemonMenu>
{
    public UITable list;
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
        foreach (Transform row in list.transform)
        {
            Destroy(row.gameObject);
        }
        // Destroy only takes effect at the end of the frame, so detaching the old rows here keeps
        // childCount and Reposition limited to the new rows; the first new row is therefore named
        // "row1".
        list.transform.DetachChildren();
        foreach (PokemonData pd in DataManager.I.currData.GetPokemons())
        {
            GameObject row = NGUITools.AddChild(list.gameObject);
            row.name = "row" + list.transform.childCount;
            row.AddComponent<UILabel>().text = string.Format("{0} Lv{1} {2}/{3}", pd.GetDatabase().GetName(), pd.lv, pd.hp, pd.GetAbility().health);
            NGUITools.AddWidgetCollider(row);
            // Each click handler captures its own pd, because the foreach variable is fresh on
            // every iteration.
            UIEventListener.Get(row).onClick = go =>
            {
                UIAbilityMenu.current = pd;
                GameUIControl.Instance.LoadUINP(GameUIType.Panel_Details, null);
            };
        }
        list.Reposition();
    }

    public void SetReturnBtnCallBack(Action back)
    {
        this.back = back;
    }
}
