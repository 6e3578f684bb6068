/*
 * Three missions run the rival and assistant scenes using saved steps, areas and NPC load data.
 * Mission_M_2_1 looks up both NPCs, then picks a stage inside the rival lookup's completion
 * callback, using the saved step, the current game area and, in TEST_T1, the player's tile row.
 * Stage 0 only advances the step and makes a blocking NPC passable, stage 1 plays the rival's
 * approach and exit, and stage 2 walks the player to the assistant and hands off the next main
 * mission. Mission_M_2_2 replays dialog with the rival and arms its battle. Mission_M_20_1 runs a
 * story battle and then moves two NPCs to other areas.
 */
using UnityEngine;
using DG.Tweening;

public class Mission_M_2_1 : Mission
{
    private NPCBase rival;
    private NPCBase assistant;
    private PlayerControl player;

    private MoveCtrlNode node;

    public Mission_M_2_1()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        // The step is read once before the lookups, so the branch below uses the value from when
        // HandleParam was entered.
        int st = GetCurentStep();
        // No completion callback is passed for the assistant lookup. The stage logic runs from the
        // rival lookup below, and only stage 2 uses the assistant reference.
        FindNPCInCurrArea((npc) =>
        {
            assistant = npc;
        }, "k10003");
        player = PlayerControl.Instance;
        FindNPCInCurrArea((npc) =>
        {
            rival = npc;
        }, "k10004", () =>
        {
            // Stage 0 needs the player on row 34 exactly, and stage 1 needs a row beyond 34. On
            // any other row or in another area, the story marker is cleared and nothing plays.
            if (st == 0 && TransferManager.Instance.currGameArea == GameAreaType.TEST_T1)
            {
                int py = player.tY;
                if (py == 34)
                {
                    GameUIControl.Instance.NotAllowControl();
                    ProcedureC1();
                }
                else
                {
                    Mission.storying = null;
                    return;
                }
            }
            else if (st == 1 && TransferManager.Instance.currGameArea == GameAreaType.TEST_T1)
            {
                int py = player.tY;
                if (py > 34)
                {
                    GameUIControl.Instance.NotAllowControl();
                    ProcedureD1();
                }
                else
                {
                    Mission.storying = null;
                    return;
                }
            }
            else if (st == 2 && TransferManager.Instance.currGameArea == GameAreaType.TEST_F1_A1)
            {
                GameUIControl.Instance.NotAllowControl();
                ProcedureE1();
            }
            else
            {
                Mission.storying = null;
                return;
            }

        }, null);
    }

    private void ProcedureC1()
    {
        // Stage 0 has no cutscene. The step moves on, and k12113 in TEST_T1 gets ignoreBlock when
        // its load data exists; a null result is only logged.
        SetStep(GetCurentStep() + 1);
        Mission.storying = null;
        GameData gameData = DataManager.I.currData;
        NPCLoadData ld = gameData.GetNPCLoadData("k12113", GameAreaType.TEST_T1);

        if (ld != null)
        {
            ld.ignoreBlock = true;
        }
        else
        {
            Debug.Log("ld=null");
        }
        GameUIControl.Instance.AllowControl();
    }

    private void ProcedureD1()
    {
        rival.TowardToRole(player);
        MapManager.Instance.GetExcalmatoryMark().Play(rival, () =>
        {
            ProcedureD2();
        });
    }

    private void ProcedureD2()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        // The minus one stops the rival a tile short. Example: rival row 40 and player row 36 give
        // 3 tiles down, and rival column 5 and player column 3 give 2 tiles left. A yGap of zero
        // or less adds no vertical leg.
        int yGap = rival.tY - player.tY - 1;
        if (yGap > 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.down, yGap, 0.1f));
        }
        int xGap = rival.tX - player.tX;
        if (xGap > 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, xGap, 0.1f));
        }
        else if (xGap < 0)
        {
            xGap = Mathf.Abs(xGap);
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, xGap, 0.1f));
        }
        rival.StartMove(node, () =>
        {
            ProcedureD3();
        });
    }

    private void ProcedureD3()
    {
        rival.TowardToRole(player);
        UIDialogMenu.Instance.Open(pickUpDialogId, () =>
        {
            ProcedureD4();
        });
    }

    private void ProcedureD4()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 4, 0.1f));
        rival.StartMove(node, () =>
        {
            ProcedureD5();
        });
    }

    private void ProcedureD5()
    {
        // The rival is hidden on screen, and both NPCs' load data move to TEST_F1_A1, the area
        // stage 2 checks for.
        rival.gameObject.SetActive(false);
        GameData gameData = DataManager.I.currData;
        NPCLoadData ld = gameData.GetTaskNPCLoadData("k10003");
        ld.loadState = LoadState.LoadAndActive;
        ld.areaType = GameAreaType.TEST_F1_A1;
        ld = gameData.GetTaskNPCLoadData("k10004");
        ld.areaType = GameAreaType.TEST_F1_A1;
        ld.loadState = LoadState.LoadAndActive;
        SetStep(GetCurentStep() + 1);
        Mission.storying = null;
        GameUIControl.Instance.AllowControl();
    }

    private void ProcedureE1()
    {
        // The mark plays over the player here, not over an NPC.
        MapManager.Instance.GetExcalmatoryMark().Play(player, () =>
        {
            ProcedureE2();
        });
    }


    private void ProcedureE2()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        // This path moves the player, not the assistant. Example: assistant at (4,10) and player
        // at (7,6) give a yGap of 4, so the player goes 3 left and then 3 up. A yGap of 0 gives
        // one tile down and then the left leg. A negative yGap adds no legs.
        int yGap = assistant.tY - player.tY;
        if (yGap > 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, player.tX - assistant.tX, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.up, yGap - 1, 0.1f));
        }
        else if (yGap == 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, player.tX - assistant.tX, 0.1f));
        }
        player.StartMove(node, () =>
        {
            ProcedureE3();
        });
    }
    private void ProcedureE3()
    {
        player.TowardToRole(assistant);
        assistant.TowardToRole(player);
        MapManager.Instance.GetExcalmatoryMark().Play(assistant, () =>
        {
            ProcedureE4();
        });
    }
    private void ProcedureE4()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], () =>
        {
            ProcedureE5();
        });
    }

    private void ProcedureE5()
    {
        NPCLoadData ld = DataManager.I.currData.GetTaskNPCLoadData("k10003");
        ld.areaType = GameAreaType.TEST_F1_A1;
        ld.loadState = LoadState.LoadAndActive;
        ld.battleState = NPCBattleState.BattleAndSendMissionParam;
        // The assistant now starts a battle that sends the next main mission id. Once the mission
        // is Finished and control is restored, the assistant's own dialog opens with no callback.
        ld.missionId = GetNextMainMissionId();
        SetState(Finished);
        GameUIControl.Instance.AllowControl();
        UIDialogMenu.Instance.Open(assistant, null);
    }

}

public class Mission_M_2_2 : Mission
{
    private NPCBase rival;
    private GameData gameData;

    public Mission_M_2_2()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        GameUIControl.Instance.NotAllowControl();
        FindNPCInCurrArea((npc) =>
        {
            rival = npc;
        }, "k10004", () =>
        {
            Procedure01();
        }, null);
    }

    private void Procedure01()
    {
        UIDialogMenu.Instance.Open(pickUpDialogId, () =>
        {
            Procedure02();
        });
    }

    private void Procedure02()
    {
        // The rival is reactivated before its mark plays, so it is visible during this scene.
        rival.gameObject.SetActive(true);
        MapManager.Instance.GetExcalmatoryMark().Play(rival, () =>
        {
            Procedure03();
        });
    }

    private void Procedure03()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], () =>
        {
            Procedure04();
        });
    }

    private void Procedure04()
    {
        NPCLoadData ld = DataManager.I.currData.GetTaskNPCLoadData("k10003");
        ld.areaType = GameAreaType.TEST_F1_A1;
        ld.loadState = LoadState.LoadAndActive;
        // Both NPCs are placed in TEST_F1_A1, but only k10004 gets the battle trigger and the next
        // main mission.
        ld = DataManager.I.currData.GetTaskNPCLoadData("k10004");
        ld.loadState = LoadState.LoadAndActive;
        ld.areaType = GameAreaType.TEST_F1_A1;
        ld.battleState = NPCBattleState.BattleAndSendMissionParam;
        ld.missionId = GetNextMainMissionId();
        SetState(Finished);
        GameUIControl.Instance.AllowControl();
        UIDialogMenu.Instance.Open(rival, null);
    }
}

public class Mission_M_20_1 : Mission
{
    private NPCBase rival;
    private PlayerControl player;
    private GameData gameData;

    public Mission_M_20_1()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_M_20_1");
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();
        FindNPCInCurrArea((npc) =>
        {
            rival = npc;
        }, "k10004", () =>
        {
            Procedure01();
        }, null);
    }

    private void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(rival, () =>
        {
            Procedure02();
        });
    }

    private void Procedure02()
    {
        // The rival steps 3 left and then matches the player's row. Example: player row 12 and
        // rival row 9 give 3 up; player 9 and rival 12 give -3, which becomes 3 down. Equal rows
        // add no vertical leg.
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 3, 0.1f));
        int yGap = player.tY - rival.tY;
        if (yGap > 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.up, yGap, 0.1f));
        }
        else if (yGap < 0)
        {
            yGap = Mathf.Abs(yGap);
            node.moveDatas.Add(new MoveCtrlData(RoleDir.down, yGap, 0.1f));
        }
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 0, 0.1f));

        rival.StartMove(node, () =>
        {
            Procedure03();
        });
    }

    private void Procedure03()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], () =>
        {
            Procedure04();
        });
    }

    private void Procedure04()
    {
        // A win continues the chain; a loss only logs.
        StartStroyBattle(() =>
        {
            Procedure05();
        }, () =>
        {
            Debug.Log("lose");
        }, true);
    }

    private void Procedure05()
    {
        Debug.Log("win");
        Procedure06();
    }

    private void Procedure06()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 7, 0.1f));
        rival.StartMove(node, () =>
        {
            Procedure07();
        });
    }

    private void Procedure07()
    {
        rival.gameObject.SetActive(false);
        Procedure08();
    }

    private void Procedure08()
    {
        // The rival's load data is taken from the live NPC, already hidden in Procedure07, and set
        // to DoNotLoad. k10053 then carries the next main mission in DX1_F1_A1.
        NPCLoadData ld = rival.loadData;
        ld.areaType = GameAreaType.TEST_F4_A1;
        ld.loadState = LoadState.DoNotLoad;

        GameData gameData = DataManager.I.currData;

        ld = gameData.GetTaskNPCLoadData("k10053");
        ld.areaType = GameAreaType.DX1_F1_A1;
        ld.loadState = LoadState.LoadAndActive;
        ld.missionId = GetNextMainMissionId();
        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }

}
