/*
 * Runs the first step of a side mission that needs one Pokémon at a minimum level. When UnLocked
 * it plays the first dialog, sets PickUped and re-enables input. When PickUped it looks for a
 * party entry with pokemonId at level pokemonLv or higher. If it finds one, it plays a dialog and
 * sends that Pokémon to mission hashId + 1 in a PokemonTrans; otherwise the undone dialog plays
 * and input returns.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mission_3_S_2_1 : Mission
{
    private NPCBase bycle_sales;
    private GameData gameData;
    private int pokemonId;
    private int pokemonLv;
    private PokemonData pd_data;

    /// <summary>
    /// Must be called with the required id and minimum level before the PickUped check runs.
    /// </summary>
    public void Init(int pkmId, int pkmLv)
    {
        pokemonId = pkmId;
        pokemonLv = pkmLv;
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_3_S_2_1");
        GameUIControl.Instance.NotAllowControl();
        if (state == UnLocked)
        {
            //讲话
            MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure01);
        }
        else if (state == PickUped)
        {
            Procedure02();
        }
        base.HandleParam(mp);
    }

    private void Procedure01()
    {
        SetState(PickUped);
        GameUIControl.Instance.AllowControl();
    }

    private void Procedure02()
    {
        #region 检查选中的精灵是否符合
        List<PokemonData> pks = DataManager.I.currData.GetPokemons();
        for (int i = 0; i < pks.Count; i++)
        {
            // The first match wins; e.g. with pokemonLv 10, entries of that id at levels 9 then 12
            // yield the level-12 entry.
            if (pks[i].hashId == pokemonId && pks[i].lv >= pokemonLv)
            {
                pd_data = pks[i];
                break;
            }
        }
        if (pd_data != null)
        {
            //讲话
            MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[1], Procedure03);
        }
        else
        {
            //讲话
            MonoSingleton<UIDialogMenu>.Instance.Open(undoneDialogId, () => { GameUIControl.Instance.AllowControl(); });
        }
        #endregion
    }

    private void Procedure03()
    {
        PokemonTrans pt = new PokemonTrans
        {
            hashId = hashId + 1,
            pokemon = pd_data,
        };
        MonoSingleton<MissionManager>.Instance.SendParam(pt);
    }
}
