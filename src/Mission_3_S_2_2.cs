/*
 * Receives a Pokémon carried in a PokemonTrans and, when one arrived, opens the backpack selection
 * panel. Process compares only list[0] with that Pokémon. On a hashId match at level pokemonLv or
 * above, it removes the forwarded Pokémon from the bag, sets Finished, sends a MissionParam to
 * mission hashId + 1 and calls Cancel; otherwise it shows the k5018 tip.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class Mission_3_S_2_2 : Mission
{
    private PokemonData pokemon;
    private GameData gameData;
    private int pokemonLv;

    /// <summary>
    /// Sets the minimum level that Process requires of the picked entry.
    /// </summary>
    public void Init(int pkmLv)
    {
        pokemonLv = pkmLv;
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_3_S_2_2");
        PokemonTrans pt = mp as PokemonTrans;
        if (pt != null)
            pokemon = pt.pokemon;
        else
            Debug.LogWarning(string.Format("Side Mission {0} MissionParam is null", hashId));
        // With no PokemonTrans, or a null Pokémon in it, the panel never opens and only
        // base.HandleParam runs.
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
        go.GetComponent<Panel_Backpack_SelectPanel>()
              .ShowUI(Process, 1, delegate ()
              {
                  GameUIControl.Instance.AllowControl();
              });
    }

    private void Process(List<PokemonData> list, Action Cancel)
    {
        #region 检查精灵是否符合
        if (pokemon.hashId == list[0].hashId && list[0].lv >= pokemonLv)
        {
            // The entry removed is the forwarded one, not list[0]; at this point both share the
            // same hashId.
            DataManager.I.currData.BagRemovePokemon(pokemon);
            SetState(Finished);
            //前往流程3D动画
            MissionParam mp = new MissionParam
            {
                hashId = hashId + 1
            };
            MonoSingleton<MissionManager>.Instance.SendParam(mp);
            if (Cancel != null)
            {
                Cancel();
            }
        }
        else
        {
            MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k5018"));
            return;
        }
        #endregion
    }

}
