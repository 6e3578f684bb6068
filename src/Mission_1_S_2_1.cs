/*
 * Runs the first step of a side mission that asks the player to own one of two Pokémon at a
 * minimum level. On an UnLocked visit it plays a dialog, sets PickUped, plays an exclamation mark
 * over NPC k12119 and plays a second dialog before input returns. On a PickUped visit it scans the
 * party. If a match exists, it plays a dialog and forwards that Pokémon to mission hashId + 1 in a
 * PokemonTrans; otherwise the undone dialog plays and input returns.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mission_1_S_2_1 : Mission
{
    private GameData gameData;
    private NPCBase boss;
    private int pokemonId1;
    private int pokemonId2;
    private int lv1;
    private int lv2;
    private PokemonData pd_data;

    /// <summary>
    /// Sets the two accepted Pokémon ids and their minimum levels; it must be called before
    /// Procedure02 runs, since the party check reads these fields.
    /// </summary>
    public void Init(int pkmId1, int pkmId2, int lv1, int lv2)
    {
        pokemonId1 = pkmId1;
        pokemonId2 = pkmId2;
        this.lv1 = lv1;
        this.lv2 = lv2;
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_3_S_2_1");
        FindNPCInCurrArea(npc => { boss = npc; }, "k12119");
        // Input stays blocked until a dialog callback calls AllowControl; in any state other than
        // UnLocked or PickUped nothing here re-enables it.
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
        MapManager.Instance.GetExcalmatoryMark().Play(boss, Procedure01N);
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
        // Cleared so that a match left from an earlier visit cannot pass the check.
        pd_data = null;
        for (int i = 0; i < pks.Count; i++)
        {
            // Takes the first party entry, in list order, that fits either pair; e.g. with lv1 =
            // 20, a pokemonId1 at level 19 is skipped while one at level 20 is taken.
            if ((pks[i].hashId == pokemonId1 && pks[i].lv >= lv1)
                || (pks[i].hashId == pokemonId2 && pks[i].lv >= lv2))
            {
                pd_data = pks[i];
                break;
            }
        }
        if (pd_data != null)
        {
            //讲话
            MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[2], Procedure03);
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
        // Mission hashId + 1 receives the matched Pokémon through this PokemonTrans.
        MonoSingleton<MissionManager>.Instance.SendParam(pt);
    }
}
