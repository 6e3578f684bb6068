/*
 * Runs a hand-over step that reads a Pokémon forwarded in a PokemonTrans and, if one arrived,
 * opens the backpack selection panel so the player picks one. HandleParam first records the party
 * entries matching either id/level pair in pokemon1 and pokemon2. Process accepts the pick only if
 * list[0] has one of those hashIds at the required level. On success it removes the pick from the
 * bag, sets Finished, sends a MissionParam to mission hashId + 1 and calls Cancel. A failed pick
 * only shows the k5018 tip, without calling Cancel.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class Mission_1_S_2_2 : Mission
{
    private PokemonData pokemon;
    private GameData gameData;
    private int pokemonId1;
    private int pokemonId2;
    private int lv1;
    private int lv2;
    private PokemonData pokemon1;
    private PokemonData pokemon2;

    public void Init(int pkmId1, int pkmId2, int lv1, int lv2)
    {
        pokemonId1 = pkmId1;
        pokemonId2 = pkmId2;
        this.lv1 = lv1;
        this.lv2 = lv2;
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_1_S_2_2");
        #region 拿到两个精灵的依赖
        List<PokemonData> pks = DataManager.I.currData.GetPokemons();
        // There is no break, so if several entries match a pair the last one in list order is
        // kept. The else means an entry that fits the first pair is never tested against the
        // second.
        for (int i = 0; i < pks.Count; i++)
        {
            if (pks[i].hashId == pokemonId1 && pks[i].lv >= lv1)
            {
                pokemon1 = pks[i];
            }
            else if (pks[i].hashId == pokemonId2 && pks[i].lv >= lv2)
            {
                pokemon2 = pks[i];
            }
        }
        #endregion
        PokemonTrans pt = mp as PokemonTrans;
        if (pt != null)
            pokemon = pt.pokemon;
        else
            Debug.LogWarning(string.Format("Side Mission {0} MissionParam is null", hashId));
        // The forwarded Pokémon only decides whether the panel opens; Process checks against
        // pokemon1 and pokemon2 instead.
        if (pokemon != null)
        {
            Procedure01();
        }
        base.HandleParam(mp);
    }

    private void Procedure01()
    {
        GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Backpack_SelectPanel, UICallBack);
    }

    private void UICallBack(GameObject go)
    {
        // Process reads only list[0] of the selection; the delegate passed last calls
        // AllowControl.
        go.GetComponent<Panel_Backpack_SelectPanel>()
              .ShowUI(Process, 1, delegate ()
                      {
                          GameUIControl.Instance.AllowControl();
                      });
    }

    private void Process(List<PokemonData> list, Action Cancel)
    {
        #region 检查精灵是否符合
        bool matchesFirst = false;
        bool matchesSecond = false;
        // A null pokemon1 or pokemon2, meaning no party match when HandleParam ran, makes that
        // test fail, so a pick can only pass for a pair that matched there.
        if (pokemon1 != null && list[0].hashId == pokemon1.hashId && list[0].lv >= lv1)
            matchesFirst = true;
        if (pokemon2 != null && list[0].hashId == pokemon2.hashId && list[0].lv >= lv2)
            matchesSecond = true;
        if (matchesFirst == true || matchesSecond == true)
        {
            if (matchesFirst == true)
                DataManager.I.currData.BagRemovePokemon(list[0]);
            else if (matchesSecond == true)
                DataManager.I.currData.BagRemovePokemon(list[0]);
            SetState(Finished);
            //前往流程3D动画
            MissionParam mp = new MissionParam
            {
                hashId = hashId + 1
            };
            MonoSingleton<MissionManager>.Instance.SendParam(mp);
            // Cancel is invoked only on success, and only after the next mission's param has been
            // sent.
            if (Cancel != null)
            {
                Cancel();
            }

        }
        else
        {
            MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k5018"));
        }
        #endregion
    }

}
