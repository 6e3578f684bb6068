/*
 * Plays a short scene with NPC k10004: a mark, a walk toward the player, a dialog and a short walk
 * off. It then hides the NPC and moves its saved record to TEST_T1 before finishing. The move node
 * is kept in a field between steps, and each step starts the next as a completion callback.
 */
using UnityEngine;
using Quarenix.EverydayDW;
using DG.Tweening;

public class Mission_M_1_2 : Mission
{
    NPCBase rival;

    PlayerControl player;
    MoveCtrlNode node;
    public Mission_M_1_2()
    {
    }
    public override void HandleParam(MissionParam mp)
    {
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();
        FindNPCInCurrArea(
            (NPCBase npc) =>
            {
                rival = npc;
            }, "k10004", Procedure01);
    }
    void Procedure01()
    {
        rival.TowardToRole(player);
        MapManager.Instance.GetExcalmatoryMark().Play(rival, Procedure02);
    }
    void Procedure02()
    {
        node = new MoveCtrlNode();
        // When the player's row is greater than the rival's, the full column gap is walked;
        // otherwise one tile less. E.g. rival tX 12 and player tX 9 give 3 or 2 tiles.
        if (player.tY - rival.tY > 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, rival.tX - player.tX, 0.1f));
        }
        else
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, rival.tX - player.tX - 1, 0.1f));
        }
        rival.StartMove(node, Procedure03);
    }
    void Procedure03()
    {
        rival.TowardToRole(player);
        player.TowardToRole(rival);
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogId, Procedure04);
    }
    void Procedure04()
    {
        node = new MoveCtrlNode();
        int xx = 172;
        int yy = 39;
        // Only the column test against 172 decides the exit. East of it, the rival takes a
        // two-tile exit whose order depends on whether it shares the player's row; otherwise it
        // steps up once. The zero-length left steps add a move with no distance.
        if (rival.tX - xx > 0)
        {
            if (player.tY - rival.tY == 0)
            {
                node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
                node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
            }
            else
            {
                node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
                node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
                node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 0, 0.1f));
            }
        }
        else
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 0, 0.1f));
        }
        rival.StartMove(node, Procedure05);
    }
    void Procedure05()
    {
        rival.gameObject.SetActive(false);

        rival.SetDirection(RoleDir.down);

        GameData gd = DataManager.I.currData;
        NPCLoadData ld;

        //派米特 在 TEST T1
        ld = gd.GetTaskNPCLoadData("k10004");
        ld.areaType = GameAreaType.TEST_T1;
        ld.loadState = LoadState.LoadAndActive;

        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }
}
