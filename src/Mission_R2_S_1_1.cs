/*
 * Runs the first step of a side mission that needs one Pokémon by id, at any level. An UnLocked
 * visit plays the pickup dialog, sets PickUped, plays an exclamation mark over NPC k10106 and
 * plays a second dialog before input returns. A PickUped visit sends the party's pokemonId entry
 * straight to mission hashId + 1 in a PokemonTrans, with no dialog; if there is none, the undone
 * dialog plays.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mission_R2_S_1_1 : Mission
{
    private GameData gameData;
    private NPCBase zhihui_oldman;
    private int pokemonId;
    private PokemonData pd_data;

    public void Init(int pkmId)
    {
        pokemonId = pkmId;
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_R2_S_1_1");
        // zhihui_oldman is filled by this callback and passed to Play in Procedure01, so it must
        // be set before that step.
        FindNPCInCurrArea(npc => { zhihui_oldman = npc; }, "k10106");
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
        MapManager.Instance.GetExcalmatoryMark().Play(zhihui_oldman, Procedure01N);
    }

    private void Procedure01N()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[1], Procedure01N2);
    }
    
    private void Procedure01N2()
    {
        GameUIControl.Instance.AllowControl();
    }

    private void Procedure02()
    {
        #region 检查精灵是否符合
        List<PokemonData> pks = DataManager.I.currData.GetPokemons();
        for (int i = 0; i < pks.Count; i++)
        {
            // Only the id is compared, so any level passes, and the first entry in list order is
            // taken.
            if (pks[i].hashId == pokemonId)
            {
                pd_data = pks[i];
                break;
            }
        }
        if (pd_data != null)
        {
            Procedure03();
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
