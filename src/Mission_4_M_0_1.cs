/*
 * Plays a short scripted scene with NPC k10003 and then rewrites saved NPC load records to set up
 * the next main mission. Player control is disabled in HandleParam and restored only at the end of
 * Procedure05. Each step passes the next ProcedureNN as a completion callback, so the chain runs
 * HandleParam, 01, 02, 03, 04, 05 in that order.
 */
using UnityEngine;

public class Mission_4_M_0_1 : Mission {
    NPCBase assistant;
    PlayerControl player;
    GameData gameData;

    public Mission_4_M_0_1() {
    }

    public override void HandleParam(MissionParam mp) {
        Debug.Log("Mission_4_M_0_1");

        player = PlayerControl.Instance;

        GameUIControl.Instance.NotAllowControl();

        // Procedure01 is given to the lookup as its continuation, and every later step uses the
        // assistant field that the callback assigns.
        FindNPCInCurrArea((npc) => {
            assistant = npc;
        }, NPCIdName.k10003, Procedure01);
    }

    void Procedure01() {
        MapManager.Instance.GetExcalmatoryMark().Play(assistant, Procedure02);
    }

    void Procedure02() {
        MoveCtrlNode node = new MoveCtrlNode();
        // A right step is added only when the player is to the right. Player tX 12 and assistant
        // tX 10 give offX 2, so the route is right 1 then down 2. An offX of 0 or less gives down
        // 2 alone.
        int offX = player.tX - assistant.tX;
        if (offX > 0) {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        }
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 2, 0.1f));
        assistant.StartMove(node, Procedure03);
    }

    void Procedure03() {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure04);
    }

    void Procedure04() {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 5, 0.1f));
        assistant.StartMove(node, Procedure05);
    }

    void Procedure05() {
        assistant.gameObject.SetActive(false);

        NPCLoadData task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10003);
        task_npc_ld.areaType = GameAreaType.Huo_T1;
        task_npc_ld.loadState = LoadState.DoNotLoad;

        task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10007);
        task_npc_ld.areaType = GameAreaType.Huo_T2;
        task_npc_ld.loadState = LoadState.LoadAndActive;

        task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10006);
        task_npc_ld.areaType = GameAreaType.Huo_T2;
        task_npc_ld.loadState = LoadState.LoadAndActive;

        // This is the second edit of k10003's record, after the Huo_T1 one. If the lookup returns
        // the same record, these Huo_T2 values are what remain.
        task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10003);
        task_npc_ld.areaType = GameAreaType.Huo_T2;
        task_npc_ld.loadState = LoadState.LoadAndInactive;
        task_npc_ld.missionId = GetNextMainMissionId();

        SetState(Finished);

        GameUIControl.Instance.AllowControl();
    }
}
