/*
 * Takes the pokemon carried in an incoming PokemonTrans and opens the backpack selection panel.
 * Process checks only the first selected pokemon against the carried one by hashId. On a match,
 * Process removes that pokemon from the bag, marks the mission Finished, sends a plain
 * MissionParam to hashId + 1 and calls Cancel. On a mismatch it shows the k5018 tip and does not
 * call Cancel.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Mission_1_S_1_2 : Mission
{
    private PokemonData pokemon;
    private GameData gameData;

    public Mission_1_S_1_2()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_1_S_1_2");
        var param = (mp as PokemonTrans);
        if (param != null)
        {
            pokemon = param.pokemon;
        }
        else
        {
            Debug.LogWarning(string.Format("Side Mission {0} MissionParam is null", hashId));
        }

        // If mp was not a PokemonTrans, pokemon keeps any value set by an earlier call; if that is
        // null, no panel opens.
        if(pokemon != null)
        {
            Procedure01();
        }

        base.HandleParam(mp);
    }

    //回收
    private void Procedure01()
    {
        GameUIControl.Instance
        .LoadUINoMaskNP(GameUIType.Backpack_SelectPanel, UICallBack);
    }

    private void UICallBack(GameObject go)
    {
        go.GetComponent<Panel_Backpack_SelectPanel>()
        .ShowUI(Process, 1, () => {
            GameUIControl.Instance.AllowControl();
        });
    }

    private void Process(List<PokemonData> list, System.Action Cancel)
    {
        if (pokemon.hashId == list[0].hashId)
        {
            DataManager.I.currData.BagRemovePokemon(list[0]);
            SetState(Finished);
            MissionManager.Instance.SendParam(new MissionParam() { hashId = this.hashId+1 });
            if(Cancel != null)
            {
                Cancel();
            }
        }
        else
        {
            GetAwardsManager.Instance
            .SetMallTips(Localization.Get("k5018"));
        }
    }
}
