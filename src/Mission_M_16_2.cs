/*
 * Locks input, finds k10004 and turns the player toward it. After an exclamation mark the player
 * walks up beside the NPC, they face each other and talk, and the NPC walks off and is hidden. The
 * save data then stops loading k10004 and places k10013 and k10030 in TEST_T3_H6_L1. It also
 * places k10015, k10010 and k10018 there with battles tied to the next main mission, then finishes
 * the mission and restores run and control.
 */
using UnityEngine;


public class Mission_M_16_2 : Mission
{

    private NPCBase rival;//k10004
    PlayerControl player = null;

    GameData gameData;

    /// <summary>
    /// Run flag saved in Procedure02 and restored in Procedure06.
    /// </summary>
    bool isRun;

    public Mission_M_16_2()
    {

    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_M_16_2");
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();
        FindNPCInCurrArea((npc) =>
        {
            rival = npc;
        }, "k10004", new System.Action(Procedure01));
    }

    private void Procedure01()
    {
        // An offX of 0 falls to the else branch and faces the player left.
        int x = rival.tX - player.tX;
        if (x > 0)
        {
            player.SetDirection(RoleDir.right);
        }
        else
        {
            player.SetDirection(RoleDir.left);
        }
        MapManager.Instance.GetExcalmatoryMark().Play(player, new System.Action(Procedure02));
    }

    private void Procedure02()
    {
        // Running is switched off for the approach and switched back on in Procedure06 only if it
        // was on here.
        isRun = player.bRun;
        if (isRun)
        {
            player.bRun = false;
        }
        MoveCtrlNode move = new MoveCtrlNode();
        // Three cases by row difference; every case stops one tile short horizontally. Example:
        // offY = 3, offX = 5 gives down 3 then right 4. When offY is negative the player moves
        // sideways first and then up exactly 1 tile, whatever the size of offY. When offY is 0
        // only the sideways move is added.
        int offY = player.tY - rival.tY;
        if (offY > 0)
        {
            move.moveDatas.Add(new MoveCtrlData(RoleDir.down, offY, 0.1f));
            int offX = rival.tX - player.tX;
            if (offX > 0)
            {
                move.moveDatas.Add(new MoveCtrlData(RoleDir.right, offX -1, 0.1f));
            }
            else
            {
                offX = Mathf.Abs(offX);
                move.moveDatas.Add(new MoveCtrlData(RoleDir.left, offX - 1, 0.1f));
            }
        }
        else if (offY < 0)
        {
            int offX = rival.tX - player.tX;
            if (offX > 0)
            {
                move.moveDatas.Add(new MoveCtrlData(RoleDir.right, offX - 1, 0.1f));
            }
            else
            {
                offX = Mathf.Abs(offX);
                move.moveDatas.Add(new MoveCtrlData(RoleDir.left, offX - 1, 0.1f));
            }
            move.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        }
        else
        {
            int offX = rival.tX - player.tX;
            if (offX > 0)
            {
                move.moveDatas.Add(new MoveCtrlData(RoleDir.right, offX - 1, 0.1f));
            }
            else
            {
                offX = Mathf.Abs(offX);
                move.moveDatas.Add(new MoveCtrlData(RoleDir.left, offX - 1, 0.1f));
            }
        }
        player.StartMove(move, new System.Action(Procedure03));
    }

    private void Procedure03()
    {
        // Both turn toward each other after the walk, so the dialog opens with them facing.
        rival.TowardToRole(player);
        player.TowardToRole(rival);
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], new System.Action(Procedure04));
    }

    private void Procedure04()
    {
        MoveCtrlNode move = new MoveCtrlNode();
        // Walk-off route by side: right 5 when the NPC is right of the player, otherwise left 4,
        // then up 5 in both cases.
        int x = rival.tX - player.tX;
        if (x > 0)
        {
            move.moveDatas.Add(new MoveCtrlData(RoleDir.right, 5, 0.1f));
        }
        else
        {
            move.moveDatas.Add(new MoveCtrlData(RoleDir.left, 4, 0.1f));
        }
        move.moveDatas.Add(new MoveCtrlData(RoleDir.up, 5, 0.1f));
        rival.StartMove(move, new System.Action(Procedure05));
    }

    private void Procedure05()
    {
        rival.gameObject.SetActive(false);
        Procedure06();
    }

    private void Procedure06()
    {
        if (isRun)
        {
            player.bRun = true;
        }
        NPCLoadData nPCLoadData = DataManager.I.currData.GetTaskNPCLoadData("k10004");//小胞胎
        // Clears the fixed tile set in Mission_M_16_1 before k10004 stops loading.
        nPCLoadData.usePositionSettings = false;
        nPCLoadData.loadState = LoadState.DoNotLoad;
        nPCLoadData = DataManager.I.currData.GetTaskNPCLoadData("k10013");//助理
        nPCLoadData.areaType = GameAreaType.TEST_T3_H6_L1;
        nPCLoadData.loadState = LoadState.LoadAndActive;
        nPCLoadData.battleState = NPCBattleState.DoNotBattle;//不用戰鬥
        nPCLoadData = DataManager.I.currData.GetTaskNPCLoadData("k10030");//園長
        nPCLoadData.areaType = GameAreaType.TEST_T3_H6_L1;
        nPCLoadData.loadState = LoadState.LoadAndActive;
        nPCLoadData = DataManager.I.currData.GetTaskNPCLoadData("k10015");//小胞胎的警察同事
        nPCLoadData.areaType = GameAreaType.TEST_T3_H6_L1;
        nPCLoadData.loadState = LoadState.LoadAndActive;
        // Each of the three NPCs k10015, k10010 and k10018 gets the same next main mission id and
        // a battle that sends a mission parameter.
        nPCLoadData.missionId = GetNextMainMissionId(0);
        nPCLoadData.battleState = NPCBattleState.BattleAndSendMissionParam;
        nPCLoadData = DataManager.I.currData.GetTaskNPCLoadData("k10010");//小胞胎的警察同事
        nPCLoadData.areaType = GameAreaType.TEST_T3_H6_L1;
        nPCLoadData.loadState = LoadState.LoadAndActive;
        nPCLoadData.missionId = GetNextMainMissionId(0);
        nPCLoadData.battleState = NPCBattleState.BattleAndSendMissionParam;
        nPCLoadData = DataManager.I.currData.GetTaskNPCLoadData("k10018");//小胞胎的警察同事
        nPCLoadData.areaType = GameAreaType.TEST_T3_H6_L1;
        nPCLoadData.loadState = LoadState.LoadAndActive;
        nPCLoadData.missionId = GetNextMainMissionId(0);
        nPCLoadData.battleState = NPCBattleState.BattleAndSendMissionParam;
        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }

}
