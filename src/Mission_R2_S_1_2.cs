/*
 * After its dialog, sets Finished (and Awarded when immediately is set) and makes task NPC k10106
 * load active in Road3_T5_H1_L1 with battles off. It then re-enables input and hides the child
 * named mask under Panel_Main's verList[6], which needs at least seven entries.
 */
using UnityEngine;
using DG.Tweening;

public class Mission_R2_S_1_2 : Mission
{
    private GameData gameData;

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_R2_S_1_2");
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
        NPCLoadData taskNpc = gameData.GetTaskNPCLoadData("k10106");
        taskNpc.areaType = GameAreaType.Road3_T5_H1_L1;
        taskNpc.loadState = LoadState.LoadAndActive;
        taskNpc.battleState = NPCBattleState.DoNotBattle;
        GameUIControl.Instance.AllowControl();
        Panel_Main.Instance.verList[6].transform.Find("mask").gameObject.SetActive(false);
    }
}
