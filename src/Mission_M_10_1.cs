/*
 * Plays a short meeting with NPC k10004: a mark, a walk up to the player, a dialog and a walk
 * away, then it updates the saved NPC records and finishes. The finder stores the NPC in a field
 * and starts the chain. Each step hands the next one to a mark, move or dialog call as its
 * completion callback.
 */
using UnityEngine;
using DG.Tweening;

public class Mission_M_10_1 : Mission
{
    NPCBase rival;
    PlayerControl player;
    GameData gameData;


    public Mission_M_10_1()
    {
    }
    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_M_10_1");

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
        MapManager.Instance.GetExcalmatoryMark().Play(rival, Procedure02);
    }
    void Procedure02()
    {
        MoveCtrlNode node = new MoveCtrlNode();

        // The rival walks right, then down, ending one row short of the player; e.g. rival at
        // (5,10) and player at (8,4) give xGap 3 and yGap 5. When xGap is zero or negative, no
        // horizontal leg is added.
        int yGap = rival.tY - player.tY - 1;
        int xGap = player.tX - rival.tX;
        if (xGap > 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, xGap, 0.1f));
        }
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, yGap, 0.1f));

        rival.StartMove(node, Procedure03);
    }
    void Procedure03()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure04);
    }
    void Procedure04()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 4, 0.1f));
        rival.StartMove(node, Procedure05);
    }
    void Procedure05()
    {
        // The object is hidden before the records below are rewritten, so k10004 leaves view as
        // soon as its walk ends.
        rival.gameObject.SetActive(false);

        GameData gd = DataManager.I.currData;
        NPCLoadData ld;

        //派米特 在 TEST T3 H1 L1
        ld = gd.GetTaskNPCLoadData("k10104");
        ld.areaType = GameAreaType.TEST_T3_H1_L1;
        ld.loadState = LoadState.LoadAndActive;
        ld.missionId = GetNextMainMissionId(0);

        //派米特 消失
        ld = gd.GetTaskNPCLoadData("k10004");
        ld.loadState = LoadState.DoNotLoad;

        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }
}
