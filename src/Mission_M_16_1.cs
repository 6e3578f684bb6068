/*
 * Handles a scene started from an NPC battle, with the NPC taken from the BattleMissionParam. It
 * plays an exclamation mark and a dialog, then walks the NPC away on one of two fixed routes and
 * hides it. The save data stops loading k10013 and places k10004 at tile (80,126) in TEST_T3 with
 * a battle tied to the next main mission. The mission then finishes.
 */
using UnityEngine;


public class Mission_M_16_1 : Mission
{

    private NPCBase zoe;
    PlayerControl player = null;

    GameData gameData;


    public Mission_M_16_1()
    {

    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_M_16_1");
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();
        // The cast throws InvalidCastException if mp is not a BattleMissionParam.
        zoe = ((BattleMissionParam)mp).npc;
        Procedure01();
    }

    private void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(zoe, new System.Action(Procedure02));
    }

    private void Procedure02()
    {

        UIDialogMenu.Instance.Open(pickUpDialogIds[0], new System.Action(Procedure03));
    }

    private void Procedure03()
    {
        MoveCtrlNode move = new MoveCtrlNode();
        // The route depends only on the sign of the row difference. Example: NPC tY 128, player tY
        // 126 gives y = 2, so the route is left 2, down 2, left 5, down 1. A y of 0 or less takes
        // the second route.
        int y = zoe.tY - player.tY;
        if (y > 0)
        {
            move.moveDatas.Add(new MoveCtrlData(RoleDir.left, 2, 0.1f));
            move.moveDatas.Add(new MoveCtrlData(RoleDir.down, 2, 0.1f));
            move.moveDatas.Add(new MoveCtrlData(RoleDir.left, 5, 0.1f));
            move.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
        }
        else
        {
            move.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
            move.moveDatas.Add(new MoveCtrlData(RoleDir.left, 7, 0.1f));
            move.moveDatas.Add(new MoveCtrlData(RoleDir.down, 2, 0.1f));
        }
        zoe.StartMove(move, new System.Action(Procedure04));
    }

    private void Procedure04()
    {
        zoe.gameObject.SetActive(false);
        Procedure05();
    }

    private void Procedure05()
    {
        NPCLoadData nPCLoadData = DataManager.I.currData.GetTaskNPCLoadData("k10013");
        nPCLoadData.loadState = LoadState.DoNotLoad;
        nPCLoadData = DataManager.I.currData.GetTaskNPCLoadData("k10004");//小胞胎
        nPCLoadData.areaType = GameAreaType.TEST_T3;
        nPCLoadData.loadState = LoadState.LoadAndActive;
        nPCLoadData.battleState = NPCBattleState.BattleAndSendMissionParam;
        nPCLoadData.x = 80;
        nPCLoadData.y = 126;
        // With usePositionSettings on, the x = 80, y = 126 above fix where k10004 loads;
        // Mission_M_16_2 turns it off again.
        nPCLoadData.usePositionSettings = true;
        nPCLoadData.missionId = GetNextMainMissionId(0);

        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }

}
