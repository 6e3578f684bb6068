/*
 * Plays one of two scripted scenes with NPC k12112, chosen by the saved mission step and the
 * player's tile row. At step 0 with the player exactly on row 125, the NPC walks over, talks,
 * walks off and is pinned at a fixed tile in the save data. The step then advances without
 * finishing the mission. At a later step inside TEST_T3 with tY above 125, the player walks to the
 * NPC and they talk. The NPC then moves to TEST_T3_H3_L1 with two other NPCs and a battle tied to
 * the next main mission, and the mission finishes. Otherwise only Mission.storying is cleared.
 */
using UnityEngine;


public class Mission_M_12_1 : Mission
{

    private NPCBase employee1;//教官

    private PlayerControl player = null;//玩家

    GameData gameData;

    private bool isRun;

    /// <summary>
    /// Tile where k12112 is left standing after the first scene; Procedure05 uses it both for the
    /// live NPC and for its saved load data.
    /// </summary>
    private MapPoint npcPos = new MapPoint(93, 142);

    public Mission_M_12_1()
    {

    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_M_12_1");
        int st = GetCurentStep();
        player = PlayerControl.Instance;
        Debug.Log("st=" + st);
        // The second scene only plays in TEST_T3 and only once the player's tY is greater than
        // 125.
        if (st > 0 && TransferManager.Instance.currGameArea == GameAreaType.TEST_T3)
        {
            int tY = player.tY;
            if (tY > 125)
            {
                GameUIControl.Instance.NotAllowControl();
                FindNPCInCurrArea((npc) =>
                {
                    employee1 = npc;
                }, "k12112", () =>
                {
                    // Procedure06 runs from the search's completion callback, so the scene starts
                    // after the lookup rather than straight after the call.
                    Procedure06();
                });
            }
            else
            {
                // Returning here leaves the step, state and input lock unchanged.
                Mission.storying = null;
                return;
            }
        }
        else if (st == 0)
        {
            int tY = player.tY;
            if (tY == 125)
            {
                GameUIControl.Instance.NotAllowControl();
                FindNPCInCurrArea((npc) =>
                {
                    employee1 = npc;
                }, "k12112", () =>
                {
                    Procedure01();
                });
            }
            else
            {
                Mission.storying = null;
                return;
            }       
        }
        else
        {
            Mission.storying = null;
            return;
        }   
    }

    private void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(employee1, new System.Action(Procedure02));
    }

    private void Procedure02()
    {
        MoveCtrlNode move = new MoveCtrlNode();
        // Stops the NPC one tile short of the player's row. Example: NPC at (90,130), player at
        // (93,125): x = 3 gives right 3, y = 130 - 125 - 1 = 4 gives down 4. When x is 0 no
        // sideways step is added.
        int y = employee1.tY - player.tY -1;
        int x = player.tX - employee1.tX;
        if (x > 0)
        {
            move.moveDatas.Add(new MoveCtrlData(RoleDir.right, x, 0.1f));
        }
        else if(x < 0)
        {
            x = Mathf.Abs(x);
            move.moveDatas.Add(new MoveCtrlData(RoleDir.left, x, 0.1f));
        }
        move.moveDatas.Add(new MoveCtrlData(RoleDir.down, y, 0.1f));
        employee1.StartMove(move, new System.Action(Procedure03));
    }

    private void Procedure03()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], new System.Action(Procedure04));
    }

    
    private void Procedure04()
    {
        MoveCtrlNode move = new MoveCtrlNode();
        // The walk-off is only visual; Procedure05 snaps the NPC to npcPos afterwards.
        move.moveDatas.Add(new MoveCtrlData(RoleDir.up, 4, 0.1f));
        employee1.StartMove(move, new System.Action(Procedure05));
    }

    private void Procedure05()
    {
        employee1.SetRolePoint(npcPos.x, npcPos.y);
        employee1.SetDirection(RoleDir.down);
        NPCLoadData nPCLoadData = DataManager.I.currData.GetTaskNPCLoadData("k12112");//克
        nPCLoadData.areaType = GameAreaType.TEST_T3;
        nPCLoadData.battleState = NPCBattleState.DoNotBattle;
        nPCLoadData.x = npcPos.x;
        nPCLoadData.y = npcPos.y;
        nPCLoadData.dir = RoleDir.down;
        // usePositionSettings makes the saved x, y and dir above the NPC's placement data.
        nPCLoadData.usePositionSettings = true;
        nPCLoadData.loadState = LoadState.LoadAndActive;
        // Advancing the step makes the next HandleParam call take the st > 0 branch instead of
        // replaying this scene.
        SetStep(GetCurentStep()+1, false);
        Mission.storying = null;
        GameUIControl.Instance.AllowControl();

    }

    private void Procedure06()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(employee1, new System.Action(Procedure07));
    }

    private void Procedure07()
    {
        isRun = player.bRun;
        if (isRun)
        {
            player.bRun = false;
        }
        MoveCtrlNode move = new MoveCtrlNode();
        // Mirror of Procedure02 with the player moving. Example: player at (95,126), NPC at
        // (93,142): x = 2 gives left 2, y = 142 - 126 - 1 = 15 gives up 15, ending in the NPC's
        // column one row short.
        int y = employee1.tY - player.tY - 1;
        int x = player.tX - employee1.tX;
        if (x > 0)
        {
            move.moveDatas.Add(new MoveCtrlData(RoleDir.left, x, 0.1f));
        }
        else if (x < 0)
        {
            x = Mathf.Abs(x);
            move.moveDatas.Add(new MoveCtrlData(RoleDir.right, x, 0.1f));
        }
        move.moveDatas.Add(new MoveCtrlData(RoleDir.up, y, 0.1f));
        player.StartMove(move, new System.Action(Procedure08));
    }

    private void Procedure08()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], new System.Action(Procedure09));
    }

    private void Procedure09()
    {
        MoveCtrlNode move = new MoveCtrlNode();
        move.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        move.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        employee1.StartMove(move, new System.Action(Procedure10));

    }

    private void Procedure10()
    {
        employee1.gameObject.SetActive(false);
        GameData gameData = DataManager.I.currData;
        NPCLoadData nPCLoadData = gameData.GetTaskNPCLoadData("k12112");//克
        nPCLoadData.areaType = GameAreaType.TEST_T3_H3_L1;
        // Clears the fixed tile set in Procedure05, so the NPC is not placed at npcPos in its new
        // area.
        nPCLoadData.usePositionSettings = false;  
        nPCLoadData.loadState = LoadState.LoadAndActive;
        nPCLoadData.battleState = NPCBattleState.BattleAndSendMissionParam;
        nPCLoadData.missionId = GetNextMainMissionId(0);
        nPCLoadData = gameData.GetTaskNPCLoadData("k12119");//boss
        nPCLoadData.areaType = GameAreaType.TEST_T3_H3_L1;
        nPCLoadData.loadState = LoadState.LoadAndActive;
        nPCLoadData = gameData.GetTaskNPCLoadData("k10007");
        nPCLoadData.areaType = GameAreaType.TEST_T3_H3_L1;
        nPCLoadData.loadState = LoadState.LoadAndActive;
        // The mission is marked finished before the player's closing walk and final dialog.
        SetState(Finished);
        Procedure11();
    }

    private void Procedure11()
    {
        MoveCtrlNode move = new MoveCtrlNode();
        move.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        move.moveDatas.Add(new MoveCtrlData(RoleDir.up, 2, 0.1f));
        player.StartMove(move, new System.Action(Procedure12));
    }

    private void Procedure12()
    {
        if (isRun)
        {
            player.bRun = true;
        }
        GameUIControl.Instance.AllowControl();
        // Control is allowed again before this last dialog with the NPC opens.
        UIDialogMenu.Instance.Open(employee1);
    }
}
