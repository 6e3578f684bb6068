/*
 * Gives the player a new pokemon after a dialog. Procedure01 looks up the database entry for the
 * id set by Init, rolls one pokemon with RandomPokemon(1) and requires the capture into the save
 * to succeed. On success it marks the mission Finished, schedules the capture panel for 1.5
 * seconds later and runs Procedure02 at once. Procedure02 marks Awarded when immediately is set,
 * loads NPC k10019 in TEST_T3_H10_L1 with battle off and returns control.
 */
using DG.Tweening;
using UnityEngine;

public class Mission_1_S_1_3 : Mission
{
    private int pokemonId;
    private GameData gameData;

    public Mission_1_S_1_3()
    {
    }

    public void Init(int pkmId)
    {
        pokemonId = pkmId;
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_1_S_1_3");
        UIDialogMenu.Instance.Open(pickUpDialogId, Procedure01);
    }

    //产出
    private void Procedure01()
    {
        var model = PokemonMgr.Instance.GetPokemonDataInDB(pokemonId);
        if (model != null)
        {
            var pd = model.RandomPokemon(1);
            if (pd != null && DataManager.I.currData.CapturePokemon(pd))
            {                
                SetState(Finished);
                LogicHelper.WaitForSeconds(() =>
                {
                    GameUIControl.Instance.LoadUINP(GameUIType.Panel_GetCeleMonsterData, (e) =>
                    {
                        e.GetComponent<UICapturedTip>().Open(CapturedTitle.GetANewPkm, pd, null, true);
                    });

                }, 1.5f);
                // Runs before the delayed panel opens, so the NPC update and the return of control
                // come first.
                Procedure02();
            }
        }
    }

    private void Procedure02()
    {
        if (immediately)
        {
            SetState(Awarded);
        }

        NPCLoadData npcData = DataManager.I.currData.GetTaskNPCLoadData("k10019");
        npcData.areaType = GameAreaType.TEST_T3_H10_L1;
        npcData.loadState = LoadState.LoadAndActive;
        npcData.battleState = NPCBattleState.DoNotBattle;

        GameUIControl.Instance.AllowControl();
        Debug.Log("完成任務");        
    }
}
