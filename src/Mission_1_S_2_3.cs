/*
 * After its dialog, sets Finished (and Awarded when immediately is set) and moves task NPC
 * k12119's load data to TEST_T3_H3_L2, loaded and active with battles off. It then re-enables
 * input.
 */
using UnityEngine;
using DG.Tweening;

public class Mission_1_S_2_3 : Mission
{
    private GameData gameData;

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_3_S_2_3");
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogId, Procedure01);
    }

    private void Procedure01()
    {
        SetState(Finished);
        Procedure02();
    }

    private void Procedure02()
    {
        if (immediately)
            SetState(Awarded);
        gameData = DataManager.I.currData;
        NPCLoadData taskNpc = gameData.GetTaskNPCLoadData("k12119");
        taskNpc.areaType = GameAreaType.TEST_T3_H3_L2;
        taskNpc.loadState = LoadState.LoadAndActive;
        taskNpc.battleState = NPCBattleState.DoNotBattle;
        GameUIControl.Instance.AllowControl();
    }
}
