/*
 * Scripts yanhao (k10031) through a walk, two dialogs and a timed turn. It then hides yanhao and
 * the worker k11053, disables both NPCs' Huo_T2 records, and re-enables k10031 on Huo_T2_H5_L1
 * with battle and the next main mission id. Steps are linked by completion callbacks in the order
 * 01, 02, 03, 04N1, 04N2, 04N3, 04N4, 04, 05, so the N steps sit between the first dialog and the
 * walk away. The worker is looked up without a continuation and is used only in Procedure05.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mission_4_M_4_1 : Mission {
    NPCBase yanhao;
    NPCBase worker;
    GameData gameData;

    public Mission_4_M_4_1() {
    }

    public override void HandleParam(MissionParam mp) {
        Debug.Log("Mission_4_M_4_1");

        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea((npc) => {worker = npc;}, NPCIdName.k11053);

        FindNPCInCurrArea((npc) => {
            yanhao = npc;
        }, NPCIdName.k10031, Procedure01);
    }

    void Procedure01() {
        MapManager.Instance.GetExcalmatoryMark().Play(yanhao, Procedure02);
    }

    void Procedure02() {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 3, 0.1f));
        yanhao.StartMove(node, Procedure03);
    }

    void Procedure03() {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure04N1);
    }

    void Procedure04N1() {
        yanhao.SetDirection(RoleDir.up);
        // The pause runs as a coroutine hosted by MapManager.Instance. Procedure04N2 turns yanhao
        // left after 0.5 seconds and continues the chain itself.
        MapManager.Instance.StartCoroutine(Procedure04N2());
    }

    IEnumerator Procedure04N2() {
        yield return new WaitForSeconds(0.5f);
        yanhao.SetDirection(RoleDir.left);
        Procedure04N3();
    }

    void Procedure04N3() {
        MapManager.Instance.GetExcalmatoryMark().Play(yanhao, Procedure04N4);
    }

    void Procedure04N4() {
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], Procedure04);
    }

    void Procedure04() {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 6, 0.1f));
        yanhao.StartMove(node, Procedure05);
    }

    void Procedure05() {
        yanhao.gameObject.SetActive(false);

        GameData data = DataManager.I.currData;
        NPCLoadData task_npc_ld;

        task_npc_ld = data.GetTaskNPCLoadData(NPCIdName.k10031);
        task_npc_ld.areaType = GameAreaType.Huo_T2;
        task_npc_ld.loadState = LoadState.DoNotLoad;

        worker.gameObject.SetActive(false);

        task_npc_ld = data.GetNPCLoadData("k11053", GameAreaType.Huo_T2);
        task_npc_ld.areaType = GameAreaType.Huo_T2;
        task_npc_ld.loadState = LoadState.DoNotLoad;
        if (task_npc_ld != null) {
            task_npc_ld.ignoreBlock = true;
        } else {
            Debug.Log("ld=null");
        }

        // k10031 is looked up a second time, after its Huo_T2 record was set to DoNotLoad above;
        // these values move it to Huo_T2_H5_L1.
        task_npc_ld = data.GetTaskNPCLoadData(NPCIdName.k10031);
        task_npc_ld.areaType = GameAreaType.Huo_T2_H5_L1;
        task_npc_ld.loadState = LoadState.LoadAndActive;
        task_npc_ld.battleState = NPCBattleState.BattleAndSendMissionParam;
        task_npc_ld.missionId = GetNextMainMissionId();

        SetState(Finished);

        GameUIControl.Instance.AllowControl();
    }
}
