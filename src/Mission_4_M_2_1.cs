/*
 * Runs a dialog and a story battle against hetty (k10016). After a win, hetty walks off, hetty and
 * the k14050 and k14082 NPCs on the Huo_T2_DX levels stop loading, and k10003 is made active on
 * Huo_T2_DX_L3 for the next main mission. The steps chain through completion callbacks, and
 * control is disabled from HandleParam to the end of Procedure05.
 */
using UnityEngine;

public class Mission_4_M_2_1 : Mission {
    NPCBase hetty;
    PlayerControl player;
    GameData gameData;

    public Mission_4_M_2_1() {
    }

    public override void HandleParam(MissionParam mp) {
        Debug.Log("Mission_4_M_2_1");

        player = PlayerControl.Instance;

        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea((npc) => {
            hetty = npc;
        }, NPCIdName.k10016, Procedure01);
    }

    void Procedure01() {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure02);
    }

    void Procedure02() {
        // Procedure03 is the win callback; a loss only logs, and the chain stops there.
        StartStroyBattle(Procedure03, () => {
            Debug.Log("lose");
        }, true);
    }

    void Procedure03() {
        Debug.Log("win");
        Procedure04();
    }

    void Procedure04() {
        MoveCtrlNode node = new MoveCtrlNode();
        // A left step is added only when hetty's tY exceeds the player's. Hetty tY 9 and player tY
        // 7 give offY 2, so the route is left 1 then down 6; otherwise the route is down 6 alone.
        int offY = hetty.tY - player.tY;
        if (offY > 0) {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        }
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 6, 0.1f));
        hetty.StartMove(node, Procedure05);
    }

    void Procedure05() {
        hetty.gameObject.SetActive(false);

        NPCLoadData task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10016);
        task_npc_ld.areaType = GameAreaType.Huo_T2_DX_L4;
        task_npc_ld.loadState = LoadState.DoNotLoad;

        // Unlike the task lookups, these records are fetched by string id plus area. k14050 is
        // cleared on L4, L2 and L1, and k14082 on L3, L2 and L1.
        task_npc_ld = DataManager.I.currData.GetNPCLoadData("k14050", GameAreaType.Huo_T2_DX_L4);
        task_npc_ld.areaType = GameAreaType.Huo_T2_DX_L4;
        task_npc_ld.loadState = LoadState.DoNotLoad;

        task_npc_ld = DataManager.I.currData.GetNPCLoadData("k14082", GameAreaType.Huo_T2_DX_L3);
        task_npc_ld.areaType = GameAreaType.Huo_T2_DX_L3;
        task_npc_ld.loadState = LoadState.DoNotLoad;

        task_npc_ld = DataManager.I.currData.GetNPCLoadData("k14050", GameAreaType.Huo_T2_DX_L2);
        task_npc_ld.areaType = GameAreaType.Huo_T2_DX_L2;
        task_npc_ld.loadState = LoadState.DoNotLoad;

        task_npc_ld = DataManager.I.currData.GetNPCLoadData("k14082", GameAreaType.Huo_T2_DX_L2);
        task_npc_ld.areaType = GameAreaType.Huo_T2_DX_L2;
        task_npc_ld.loadState = LoadState.DoNotLoad;

        task_npc_ld = DataManager.I.currData.GetNPCLoadData("k14050", GameAreaType.Huo_T2_DX_L1);
        task_npc_ld.areaType = GameAreaType.Huo_T2_DX_L1;
        task_npc_ld.loadState = LoadState.DoNotLoad;

        task_npc_ld = DataManager.I.currData.GetNPCLoadData("k14082", GameAreaType.Huo_T2_DX_L1);
        task_npc_ld.areaType = GameAreaType.Huo_T2_DX_L1;
        task_npc_ld.loadState = LoadState.DoNotLoad;

        // Starts as null and is deactivated only if the lookup's callback assigned it an NPC from
        // the current area.
        NPCBase fnl_member1_man = null;
        FindNPCInCurrArea((npc) => {
            fnl_member1_man = npc;
        }, "k14050");
        if (fnl_member1_man != null) {
            fnl_member1_man.gameObject.SetActive(false);
        }

        // k10003 is the NPC that Mission_4_M_3_1 looks up; it is loaded with
        // BattleAndSendMissionParam and the next main mission id.
        task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10003);
        task_npc_ld.areaType = GameAreaType.Huo_T2_DX_L3;
        task_npc_ld.loadState = LoadState.LoadAndActive;
        task_npc_ld.battleState = NPCBattleState.BattleAndSendMissionParam;
        task_npc_ld.missionId = GetNextMainMissionId();

        SetState(Finished);

        GameUIControl.Instance.AllowControl();
    }
}
