/*
 * After its dialog, marks the mission Finished (and Awarded when immediately is set) and makes
 * task NPC k10042 load active in GD_T2_H3_L1 with battles off. It then re-enables input and calls
 * ActionBicycle(true) on Panel_Control.
 */
using UnityEngine;
using DG.Tweening;

public class Mission_3_S_2_3 : Mission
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
        NPCLoadData taskNpc = gameData.GetTaskNPCLoadData("k10042");
        taskNpc.areaType = GameAreaType.GD_T2_H3_L1;
        taskNpc.loadState = LoadState.LoadAndActive;
        taskNpc.battleState = NPCBattleState.DoNotBattle;
        GameUIControl.Instance.AllowControl();
        Panel_Control.Instance.ActionBicycle(true);
    }
}
