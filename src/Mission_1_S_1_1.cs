/*
 * Handles a side-mission step that asks the player for one pokemon, picked by the id given to
 * Init. On a visit in state UnLocked it plays the first dialog and then marks the mission PickUped
 * and gives control back. On a visit in state PickUped it searches the current save's pokemon list
 * for a hashId equal to that id. If found, a second dialog plays and the pokemon is sent in a
 * PokemonTrans addressed to this mission's hashId + 1. If not found, the undone dialog plays and
 * control is restored.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Mission_1_S_1_1 : Mission
{
    private int pokemonId;
    private GameData gameData;
    private PokemonData pd_data;

    public Mission_1_S_1_1()
    {
    }

    /// <summary>
    /// Must be called before HandleParam; otherwise pokemonId stays 0 and Procedure02 looks for a
    /// pokemon with hashId 0.
    /// </summary>
    public void Init(int pkmId)
    {
        pokemonId = pkmId;
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_1_S_1_1");
        GameUIControl.Instance.NotAllowControl();

        if (state == UnLocked)
        {
            UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure01);
        }
        else if(state == PickUped)
        {
            Procedure02();
        }

        base.HandleParam(mp);
    }

    private void Procedure01()
    {
        // 创建自定义状态2，表示对话已结束
        SetState(PickUped);

        GameUIControl.Instance.AllowControl();
    }

    private void Procedure02()
    {
        List<PokemonData> ps = DataManager.I.currData.GetPokemons();

        pd_data = null;
        for (int i = 0; i < ps.Count; i++)
        {
            if (ps[i].hashId == pokemonId)
            {
                pd_data = ps[i];
                break;
            }
        }

        if (pd_data != null)
        {
            // 有
            UIDialogMenu.Instance.Open(pickUpDialogIds[1], Procedure03);
        }
        else
        {
            // 没有
            UIDialogMenu.Instance.Open(undoneDialogId, () => {
                GameUIControl.Instance.AllowControl();
            });
        }
    }

    private void Procedure03()
    {
        MissionManager.Instance.SendParam(new PokemonTrans() {
            hashId = this.hashId + 1,
            pokemon = pd_data,
        });
    }
}
