/*
 * Drives a multi-step story with NPC k10001 whose branch depends on the saved step and the current
 * area. Step 0 plays a walk-over dialog and advances the step. Step 1 plays a second walk-over
 * dialog and then finishes. Step 2 in TEST_T1 finishes at once. Both walk-over branches build a
 * path in the node field so the return walk can reuse it, and any case that matches no branch
 * clears storying without touching control.
 */
using UnityEngine;
using Quarenix.EverydayDW;
public class Mission_M_1_1 : Mission
{
    NPCBase sister;
    NPCBase farmer;

    PlayerControl player;
    MoveCtrlNode node;
    public Mission_M_1_1()
    {
    }
    public override void HandleParam(MissionParam mp)
    {
        // The step is read once before the finder runs, so the branch choice inside the callback
        // uses this value.
        int st = GetCurentStep();
        Debug.Log("st=" + st);
        player = PlayerControl.Instance;
        FindNPCInCurrArea(
            (NPCBase npc) =>
            {
                sister = npc;
            },
            "k10001",
            () =>
            {
                // A row of exactly 8 matches neither the step-0 test (above 8) nor the step-1 test
                // (below 8), so it falls to a branch that clears storying.
                if (st == 0 && TransferManager.Instance.currGameArea == GameAreaType.TEST_T1_H4_L1)
                {
                    if (player.tY > 8)
                    {
                        GameUIControl.Instance.NotAllowControl();
                        Procedure01();
                    }
                    else
                    {
                        storying = null;
                    }
                }
                else if (st == 1 && TransferManager.Instance.currGameArea == GameAreaType.TEST_T1_H4_L1)
                {
                    if (player.tY < 8)
                    {
                        GameUIControl.Instance.NotAllowControl();
                        ProcedureB1();
                    }
                    else
                    {
                        storying = null;
                    }
                }
                else if (st == 2 && TransferManager.Instance.currGameArea == GameAreaType.TEST_T1)
                {
                    GameUIControl.Instance.NotAllowControl();
                    ProcedureC1();
                }
                else
                {
                    storying = null;
                }
            }
        );
    }
    void Procedure01()
    {
        sister.TowardToRole(player);
        MapManager.Instance.GetExcalmatoryMark().Play(sister, Procedure02);
    }
    void Procedure02()
    {
        node = new MoveCtrlNode();
        // The left leg is one tile shorter than the column gap, so the sister stops beside the
        // player: sister tX 10 and player tX 6 give a 3-tile move.
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, sister.tX - player.tX - 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, player.tY - sister.tY, 0.1f));
        sister.StartMove(node, Procedure03);
    }
    void Procedure03()
    {
        sister.TowardToRole(player);
        player.TowardToRole(sister);
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogId, Procedure04);
    }
    void Procedure04()
    {
        // Reuses the node built in Procedure02, which is why it is held in a field; it is nulled
        // after the move starts so a later branch builds its own.
        node.Reverse();
        sister.StartMove(node, Procedure05);
        node = null;
    }
    void Procedure05()
    {
        sister.SetDirection(RoleDir.left);
        // Advancing the step here means the next trigger takes the step-1 branch instead of
        // replaying this scene.
        SetStep(GetCurentStep() + 1, false);
        storying = null;
        GameUIControl.Instance.AllowControl();
    }
    void ProcedureB1()
    {
        sister.TowardToRole(player);
        ProcedureB1Plus();
    }
    void ProcedureB1Plus()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
        sister.StartMove(node, ProcedureB2Plus);
    }
    void ProcedureB2Plus()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(sister, ProcedureB2);
    }
    void ProcedureB2()
    {
        node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, sister.tY - player.tY, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, sister.tX - player.tX - 1, 0.1f));
        sister.StartMove(node, ProcedureB3);
    }
    void ProcedureB3()
    {
        sister.TowardToRole(player);
        player.TowardToRole(sister);
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[1], ProcedureB4);
    }
    void ProcedureB4()
    {
        node.Reverse();
        sister.StartMove(node, ProcedureB5);
        node = null;
    }
    void ProcedureB5()
    {
        // This branch does not advance the step; it goes straight into ProcedureC1, which marks
        // the mission finished.
        sister.SetDirection(RoleDir.down);
        ProcedureC1();
    }

    void ProcedureC1()
    {
        GameData gd = DataManager.I.currData;
        NPCLoadData ld;

        //派米特
        ld = gd.GetTaskNPCLoadData("k10004");
        ld.areaType = GameAreaType.TEST_T1_H1_L2;
        ld.loadState = LoadState.LoadAndActive;

        // The farmer lookup runs only when a record for k12113 exists in TEST_T1. Its completion
        // callback is empty, so the mission finishes below without waiting on it.
        ld = gd.GetNPCLoadData("k12113", GameAreaType.TEST_T1);
        if (ld != null)
        {
            FindNPCInCurrArea(
                (NPCBase npc) =>
                {
                    farmer = npc;
                }, "k12113", () =>
                {
                }
            );
        }
        else
        {
            Debug.Log("ld=null");
        }

        SetState(Finished);
        GameUIControl.Instance.AllowControl();
        Debug.Log("任務1結束");
    }
}
