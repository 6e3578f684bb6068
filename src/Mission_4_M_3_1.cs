/*
 * Plays a mark animation and a short exchange with assistant (k10003), sends it walking off, then
 * clears its Huo_T2_DX_L3 record and activates k10031 in Huo_T2 for the next main mission. Each
 * step runs as the completion callback of the one before.
 */
using UnityEngine;

public class Mission_4_M_3_1 : Mission {
    NPCBase assistant;
    PlayerControl player;
    GameData gameData;

    public Mission_4_M_3_1() {
    }

    public override void HandleParam(MissionParam mp) {
        Debug.Log("Mission_4_M_3_1");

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
        assistant.TowardToRole(player);
        player.TowardToRole(assistant);
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure03);
    }

    void Procedure03() {
        MoveCtrlNode node = new MoveCtrlNode();
        // The assistant steps left 1 only when its tY is greater than the player's, then walks
        // down 7.
        int offY = assistant.tY - player.tY;
        if (offY > 0) {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        }
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 7, 0.1f));
        assistant.StartMove(node, Procedure04);
    }

    void Procedure04() {
        assistant.gameObject.SetActive(false);

        NPCLoadData task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10003);
        task_npc_ld.areaType = GameAreaType.Huo_T2_DX_L3;
        task_npc_ld.loadState = LoadState.DoNotLoad;
        // Sets DoNotBattle, undoing the BattleAndSendMissionParam state that Mission_4_M_2_1
        // assigned to k10003.
        task_npc_ld.battleState = NPCBattleState.DoNotBattle;

        task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10031);
        task_npc_ld.areaType = GameAreaType.Huo_T2;
        task_npc_ld.loadState = LoadState.LoadAndActive;
        task_npc_ld.missionId = GetNextMainMissionId();

        SetState(Finished);
        
        GameUIControl.Instance.AllowControl();
    }
}
