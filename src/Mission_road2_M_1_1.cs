/*
 * Brings assistant (k10003) over to the player's row on Road2_T1 for one dialog and sends it back
 * right. It then retires its Road2_T1 record and activates k10003 in Huo_T1 for the next main
 * mission, where Mission_4_M_0_1 looks up k10003. Steps chain by completion callbacks, with
 * control disabled throughout.
 */
using UnityEngine;

public class Mission_road2_M_1_1 : Mission {
    NPCBase assistant;
    PlayerControl player;
    GameData gameData;

    public Mission_road2_M_1_1() {
    }

    public override void HandleParam(MissionParam mp) {
        Debug.Log("Mission_road2_M_1_1");

        player = PlayerControl.Instance;

        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea((npc) => {
            assistant = npc;
        }, NPCIdName.k10003, Procedure01);
    }

    void Procedure01() {
        MapManager.Instance.GetExcalmatoryMark().Play(assistant, Procedure02);
    }

    void Procedure02() {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 3, 0.1f));
        // After left 3, the vertical leg matches the player's row. Player tY 15 and assistant tY
        // 12 give up 3; an offY of -2 becomes down 2; equal rows add no vertical leg. A final left
        // entry with a count of 0 follows.
        int offY = player.tY - assistant.tY;
        if (offY > 0) {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.up, offY, 0.1f));
        } else if (offY < 0) {
            offY = Mathf.Abs(offY);
            node.moveDatas.Add(new MoveCtrlData(RoleDir.down, offY, 0.1f));
        }
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 0, 0.1f));
        assistant.StartMove(node, Procedure03);
    }

    void Procedure03() {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure04);
    }

    void Procedure04() {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 7, 0.1f));
        assistant.StartMove(node, Procedure05);
    }

    void Procedure05() {
        assistant.gameObject.SetActive(false);

        NPCLoadData task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10003);
        task_npc_ld.areaType = GameAreaType.Road2_T1;
        task_npc_ld.loadState = LoadState.DoNotLoad;

        // This second lookup of k10003 comes after the Road2_T1 edit, so these Huo_T1 values are
        // set last.
        task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10003);
        task_npc_ld.areaType = GameAreaType.Huo_T1;
        task_npc_ld.loadState = LoadState.LoadAndActive;
        task_npc_ld.missionId = GetNextMainMissionId();

        SetState(Finished);

        GameUIControl.Instance.AllowControl();
    }
}
