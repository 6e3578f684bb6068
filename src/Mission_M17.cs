/*
 * Scripted story missions drive cutscenes as a chain of Procedure methods. Each step hands off to
 * the next through the completion callback of an exclamation mark, a move, a dialog or a story
 * battle. Mission_M_17_1 picks one of two scenes from the saved step and the player's tile row,
 * and its last scene rewrites the saved load data of four NPCs before finishing. Mission_M_17_2
 * and Mission_M_17_3 start from a battle parameter that carries the NPC, and end by changing that
 * NPC's load data so it carries the next main mission id. Each scene that plays disables player
 * input first and enables it again when it ends.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class Mission_M_17_1 : Mission
{
    private NPCBase kanshou_npc;
    private NPCBase zoe;
    private PlayerControl player;
    private GameData gameData;

    /// <summary>
    /// Path shared by the outgoing and return walks. Procedure02 and Procedure07 build it, and
    /// Procedure04 and Procedure09 reverse and replay it, so each pair must run in that order.
    /// </summary>
    private MoveCtrlNode node;

    public Mission_M_17_1()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_M_17_1");
        player = PlayerControl.Instance;
        int st = GetCurentStep();
        Debug.Log("st=" + st);
        // A step above zero with the player past row 64 plays the k10013 scene, and step zero
        // plays the k10030 scene. Any other case, including a positive step at row 64 or less,
        // plays nothing and only clears the story marker.
        if (st > 0 && player.tY > 64)
        {
            GameUIControl.Instance.NotAllowControl();
            FindNPCInCurrArea((npc) =>
            {
                zoe = npc;
            }, "k10013", () =>
            {
                Procedure06();
            }, null);
        }
        else if (st == 0)
        {
            GameUIControl.Instance.NotAllowControl();
            FindNPCInCurrArea((npc) =>
            {
                kanshou_npc = npc;
            }, "k10030", () =>
            {
                Procedure01();
            }, null);
        }
        else
        {
            Mission.storying = null;
        }
    }

    private void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(kanshou_npc, () =>
        {
            Procedure02();
        });
    }

    private void Procedure02()
    {
        node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 0, 0.1f));
        kanshou_npc.StartMove(node, () =>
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
        node.Reverse();
        kanshou_npc.StartMove(node, () =>
        {
            Procedure05();
        });
        // Cleared once StartMove has been handed the reversed path, so the field holds no old
        // route when the next scene builds its own.
        node = null;
    }

    private void Procedure05()
    {
        kanshou_npc.SetDirection(RoleDir.down);
        // After the step advances, a later HandleParam no longer takes the step-zero branch.
        SetStep(GetCurentStep() + 1);
        Mission.storying = null;
        GameUIControl.Instance.AllowControl();
    }


    private void Procedure06()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(zoe, () =>
        {
            Procedure07();
        });
    }

    private void Procedure07()
    {
        node = new MoveCtrlNode();
        // Example: zoe at row 70 and the player at row 66 give a yGap of 4, so zoe walks 3 tiles
        // down. Zoe at column 10 and the player at column 12 give an xGap of -2, which becomes 2
        // tiles right. An xGap of zero adds no horizontal leg.
        int yGap = zoe.tY - player.tY;
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, yGap - 1, 0.1f));
        int xGap = zoe.tX - player.tX;
        if (xGap > 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, xGap, 0.1f));
        }
        else if (xGap < 0)
        {
            xGap = Mathf.Abs(xGap);
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, xGap, 0.1f));
        }
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 0, 0.1f));
        zoe.StartMove(node, () =>
        {
            Procedure08();
        });

    }

    private void Procedure08()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], () =>
        {
            Procedure09();
        });
    }

    private void Procedure09()
    {
        node.Reverse();
        zoe.StartMove(node, () =>
        {
            Procedure10N1();
        });
        node = null;
    }

    private void Procedure10N1()
    {
        // Local path that shadows the field, which Procedure09 has already set to null.
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 4, 0.1f));
        zoe.StartMove(node, () =>
        {
            Procedure10N2();
        });

    }

    private void Procedure10N2()
    {
        // Procedure10 writes the same tile and facing into k10013's load data, so the live
        // placement and the saved one match.
        zoe.SetRolePoint(223, 94);
        zoe.SetDirection(RoleDir.down);
        Procedure10();
    }

    private void Procedure10()
    {
        NPCLoadData ld = DataManager.I.currData.GetTaskNPCLoadData("k10013");
        ld.loadState = LoadState.LoadAndActive;
        ld.battleState = NPCBattleState.DoNotBattle;
        ld.x = 223;
        ld.y = 94;
        ld.dir = RoleDir.down;
        ld.usePositionSettings = true;

        GameData gameData = DataManager.I.currData;

        // The three NPCs below get the same changes: they are loaded in TEST_T3_H6_L1, battles are
        // enabled with a mission parameter, and each sends GetNextMainMissionId.
        ld = gameData.GetTaskNPCLoadData("k10015");
        ld.areaType = GameAreaType.TEST_T3_H6_L1;
        ld.loadState = LoadState.LoadAndActive;
        ld.missionId = GetNextMainMissionId();
        ld.battleState = NPCBattleState.BattleAndSendMissionParam;

        ld = gameData.GetTaskNPCLoadData("k10010");
        ld.areaType = GameAreaType.TEST_T3_H6_L1;
        ld.loadState = LoadState.LoadAndActive;
        ld.missionId = GetNextMainMissionId();
        ld.battleState = NPCBattleState.BattleAndSendMissionParam;

        ld = gameData.GetTaskNPCLoadData("k10018");
        ld.areaType = GameAreaType.TEST_T3_H6_L1;
        ld.loadState = LoadState.LoadAndActive;
        ld.missionId = GetNextMainMissionId();
        ld.battleState = NPCBattleState.BattleAndSendMissionParam;
        SetState(Finished);
        GameUIControl.Instance.AllowControl();

    }

}

public class Mission_M_17_2 : Mission
{
    private NPCBase target;
    private PlayerControl player;
    private GameData gameData;

    public Mission_M_17_2()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_M_17_2");
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();
        // Direct cast, so a parameter of any other MissionParam type throws InvalidCastException
        // here.
        target = ((BattleMissionParam)mp).npc;
        Procedure01();
    }

    private void Procedure01()
    {
        target.TowardToRole(player);
        NPCLoadData ld = target.loadData;
        StartStroyBattle(target.nameKey, () =>
        {
            // After a win, the captured load data stops this NPC offering another battle. AddStep
            // runs on each win, and Procedure02 runs only once state has reached Finished;
            // otherwise control is handed back to the player.
            ld.battleState = NPCBattleState.DoNotBattle;
            AddStep();
            if (state >= Finished)
            {
                Procedure02();
                return;
            }
            GameUIControl.Instance.AllowControl();
        }, () =>
        {
            Debug.Log("loser");
        });

    }

    private void Procedure02()
    {
        // k10013 is looked up among live roles, not in saved data, and its battle trigger is set
        // to send the next main mission.
        NPCBase zoe = RoleManager.Instance.GetNPCByNameKey("k10013");
        NPCLoadData ld = zoe.loadData;
        ld.missionId = GetNextMainMissionId();
        ld.battleState = NPCBattleState.BattleAndSendMissionParam;
        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }
}

public class Mission_M_17_3 : Mission
{
    private NPCBase zoe;
    private PlayerControl player;
    private GameData gameData;

    public Mission_M_17_3()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_M_17_3");
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();
        // The NPC carried by the battle parameter is the one whose load data Procedure03 updates.
        zoe = ((BattleMissionParam)mp).npc;
        Procedure01();
    }

    private void Procedure01()
    {
        zoe.TowardToRole(player);
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], () =>
        {
            Procedure02();
        });
    }

    private void Procedure02()
    {
        StartStroyBattle(() =>
        {
            Procedure03();

        }, () =>
        {
        }, true);
    }

    private void Procedure03()
    {
        NPCLoadData ld = zoe.loadData;
        ld.missionId = GetNextMainMissionId();
        // Battle is switched off here while the next main mission id is attached. Mission_M_17_2,
        // by contrast, leaves k10013's battle trigger on.
        ld.battleState = NPCBattleState.DoNotBattle;
        SetState(Finished);
        GameUIControl.Instance.AllowControl();

    }

}
