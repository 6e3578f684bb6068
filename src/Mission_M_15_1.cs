/*
 * Locks input, finds k10003 in the current area, and then plays an exclamation mark. The NPC walks
 * up 3, talks, walks down 5 and is hidden. The save data then stops loading k10003 and places
 * k10019 and k10013 in TEST_T3_H10_L1 as NPCs that start a battle and send a mission parameter.
 * Finally the mission finishes and control returns.
 */
using UnityEngine;


public class Mission_M_15_1 : Mission
{

    private NPCBase assistant;//米

    GameData gameData;


    public Mission_M_15_1()
    {

    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_M_15_1");
        GameUIControl.Instance.NotAllowControl();
        FindNPCInCurrArea((npc) =>
        {
            assistant = npc;
        }, "k10003", new System.Action(Procedure01));
    }

    private void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(assistant, new System.Action(Procedure02));
    }

    private void Procedure02()
    {
        MoveCtrlNode move = new MoveCtrlNode();
        move.moveDatas.Add(new MoveCtrlData(RoleDir.up, 3, 0.1f));
        assistant.StartMove(move, new System.Action(Procedure03));
    }

    private void Procedure03()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], new System.Action(Procedure04));
    }

    private void Procedure04()
    {
        MoveCtrlNode move = new MoveCtrlNode();
        move.moveDatas.Add(new MoveCtrlData(RoleDir.down, 5, 0.1f));
        assistant.StartMove(move, new System.Action(Procedure05));
    }

    private void Procedure05()
    {
        // Hiding covers the current scene; the DoNotLoad set in Procedure06 updates the saved
        // data.
        assistant.gameObject.SetActive(false);
        Procedure06();
    }

    private void Procedure06()
    {
        GameData gameData = DataManager.I.currData;
        NPCLoadData nPCLoadData = gameData.GetTaskNPCLoadData("k10003");//米
        nPCLoadData.loadState = LoadState.DoNotLoad;
        nPCLoadData = gameData.GetTaskNPCLoadData("k10019");
        nPCLoadData.areaType = GameAreaType.TEST_T3_H10_L1;
        nPCLoadData.loadState = LoadState.LoadAndActive;
        // k10019 gets the fixed mission id 30001, while k10013 below gets the next main mission
        // id.
        nPCLoadData.missionId = 30001;
        nPCLoadData.battleState = NPCBattleState.BattleAndSendMissionParam;
        nPCLoadData = gameData.GetTaskNPCLoadData("k10013");
        nPCLoadData.areaType = GameAreaType.TEST_T3_H10_L1;
        nPCLoadData.loadState = LoadState.LoadAndActive;
        nPCLoadData.battleState = NPCBattleState.BattleAndSendMissionParam;
        nPCLoadData.missionId = GetNextMainMissionId(0);
        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }

}
