/*
 * Handles a scene started from an NPC battle, using the NPC carried in the BattleMissionParam. It
 * plays an exclamation mark and a dialog, then places k10003 in TEST_T3 tied to the next main
 * mission. The boss k12119 stays in TEST_T3_H3_L2 with no battle, and the mission is marked
 * finished.
 */
using UnityEngine;


public class Mission_M_14_1 : Mission
{

    private NPCBase boss1;//boss

    GameData gameData;


    public Mission_M_14_1()
    {

    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_M_14_1");
        GameUIControl.Instance.NotAllowControl();
        // The cast throws InvalidCastException if mp is not a BattleMissionParam.
        boss1 = ((BattleMissionParam)mp).npc;
        Procedure01();
    }

    private void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(boss1, new System.Action(Procedure02));
    }

    private void Procedure02()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], new System.Action(Procedure03));
    }

    private void Procedure03()
    {
        // Only forwards to Procedure04.
        Procedure04();
    }

    private void Procedure04()
    {
        GameData gameData = DataManager.I.currData;
        NPCLoadData nPCLoadData = gameData.GetTaskNPCLoadData("k10003");//米
        nPCLoadData.areaType = GameAreaType.TEST_T3;
        nPCLoadData.loadState = LoadState.LoadAndActive;
        nPCLoadData.usePositionSettings = false;
        nPCLoadData.missionId = GetNextMainMissionId(0);
        nPCLoadData = gameData.GetTaskNPCLoadData("k12119");
        nPCLoadData.areaType = GameAreaType.TEST_T3_H3_L2;
        nPCLoadData.battleState = NPCBattleState.DoNotBattle;
        SetState(Finished);
        GameUIControl.Instance.AllowControl();
        // Hides the "mask" child of main-panel entry 3 after control is restored.
        Panel_Main.Instance.horList[3].transform.Find("mask").gameObject.SetActive(false);
        Debug.Log("播放結束了！");
    }

}
