/*
 * Stages a conversation between the player, assistant (k10003) and cline (k10008) with several
 * walks and mark animations. It then moves NPC records to the TEST_DX1_L1 area, arms two NPCs with
 * fixed mission ids and fast-travels the player. The steps chain through completion callbacks,
 * with a 0.3-second coroutine before Procedure19. Running is saved in isRun and suspended for the
 * walk, as in Mission_4_M_1_1. Unlike the other missions here, SetState(Finished) and AllowControl
 * run inside the fast-travel completion callback, so the mission stays unfinished until the travel
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mission_5_M_1_1 : Mission {
    NPCBase assistant, cline;
    PlayerControl player;
    GameData gameData;
    /// <summary>
    /// Holds the player's bRun value from before Procedure02 cleared it; Procedure19 reads it back.
    /// </summary>
    bool isRun;

    public Mission_5_M_1_1() {
    }

    public override void HandleParam(MissionParam mp) {
        Debug.Log("Mission_5_M_1_1");

        player = PlayerControl.Instance;

        GameUIControl.Instance.NotAllowControl();

        //找npc 阿宝
        FindNPCInCurrArea((npc) => {
            assistant = npc;
        }, NPCIdName.k10003);

        //找npc 克莱恩
        FindNPCInCurrArea((npc) => {
            cline = npc;
        }, NPCIdName.k10008, Procedure01);
    }

    void Procedure01() {
        MapManager.Instance.GetExcalmatoryMark().Play(player, Procedure02);
    }

    void Procedure02() {
        isRun = player.bRun;
        if (isRun) {
            player.bRun = false;
        }

        MoveCtrlNode node = new MoveCtrlNode();
        // offX picks a sidestep before the walk down 4. Assistant tX 30 and player tX 30 give 0,
        // so the player steps left 1; player tX 28 gives 2, so right 1. Any other difference, such
        // as 1, adds no sidestep.
        int offX = assistant.tX - player.tX;
        if (offX == 0) {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        } else if (offX == 2) {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        }
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 4, 0.1f));
        player.StartMove(node, Procedure03);
    }

    void Procedure03() {
        player.TowardToRole(assistant);
        assistant.TowardToRole(player);
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure04);
    }

    void Procedure04() {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 5, 0.1f));
        cline.StartMove(node, Procedure05);
    }

    void Procedure05() {
        player.TowardToRole(cline);
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], Procedure06);
    }

    void Procedure06() {
        MapManager.Instance.GetExcalmatoryMark().Play(assistant, Procedure07);
    }

    void Procedure07() {
        player.TowardToRole(assistant);
        UIDialogMenu.Instance.Open(pickUpDialogIds[2], Procedure08);
    }

    void Procedure08() {
        MapManager.Instance.GetExcalmatoryMark().Play(player, Procedure09);
    }

    void Procedure09() {
        UIDialogMenu.Instance.Open(pickUpDialogIds[3], Procedure10);
    }

    void Procedure10() {
        player.TowardToRole(cline);
        UIDialogMenu.Instance.Open(pickUpDialogIds[4], Procedure11);
    }

    void Procedure11() {
        player.TowardToRole(assistant);
        UIDialogMenu.Instance.Open(pickUpDialogIds[5], Procedure12);
    }

    void Procedure12() {
        MoveCtrlNode node = new MoveCtrlNode();
        // Cline moves back and forth: down 2 in Procedure12, a mark in 13, up 2 in 14, then down 5
        // in 16 before being hidden in 17.
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 2, 0.1f));
        cline.StartMove(node, Procedure13);
    }

    void Procedure13() {
        MapManager.Instance.GetExcalmatoryMark().Play(cline, Procedure14);
    }

    void Procedure14() {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 2, 0.1f));
        cline.StartMove(node, Procedure15);
    }

    void Procedure15() {
        player.TowardToRole(cline);
        UIDialogMenu.Instance.Open(pickUpDialogIds[6], Procedure16);
    }

    void Procedure16() {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 5, 0.1f));
        cline.StartMove(node, Procedure17);
    }

    void Procedure17() {
        player.TowardToRole(assistant);
        cline.gameObject.SetActive(false);
        UIDialogMenu.Instance.Open(pickUpDialogIds[7], Procedure18);
    }

    void Procedure18() {
        // MapManager.Instance hosts the 0.3-second delay, after which Procedure18N1 calls
        // Procedure19 directly.
        MapManager.Instance.StartCoroutine(Procedure18N1());
    }

    IEnumerator Procedure18N1() {
        yield return new WaitForSeconds(0.3f);
        Procedure19();
    }

    void Procedure19() {
        assistant.gameObject.SetActive(false);

        if (isRun) {
            player.bRun = true;
        }

        NPCLoadData task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10003);
        task_npc_ld.areaType = GameAreaType.Huo_T2;
        // Turns off the fixed placement that Mission_4_M_5_1 set for k10003, before its Huo_T2
        // record is retired.
        task_npc_ld.usePositionSettings = false;
        task_npc_ld.loadState = LoadState.DoNotLoad;

        task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10008);
        task_npc_ld.areaType = GameAreaType.Huo_T2;
        task_npc_ld.loadState = LoadState.DoNotLoad;

        task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10007);
        task_npc_ld.areaType = GameAreaType.TEST_DX1_L1;
        task_npc_ld.loadState = LoadState.LoadAndActive;

        // k10003 and k10008 are looked up again after their Huo_T2 edits and moved to TEST_DX1_L1
        // as LoadAndInactive; only k10008 carries the next main mission id.
        task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10003);
        task_npc_ld.areaType = GameAreaType.TEST_DX1_L1;
        task_npc_ld.loadState = LoadState.LoadAndInactive;

        task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10008);
        task_npc_ld.areaType = GameAreaType.TEST_DX1_L1;
        task_npc_ld.loadState = LoadState.LoadAndInactive;
        task_npc_ld.missionId = GetNextMainMissionId();

        Procedure20();
    }

    void Procedure20() {
        NPCLoadData task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k12119);
        task_npc_ld.areaType = GameAreaType.TEST_T3_H3_L2;
        task_npc_ld.loadState = LoadState.LoadAndActive;
        // These two NPCs get literal mission ids, 30005 here and 30400 below, rather than
        // GetNextMainMissionId.
        task_npc_ld.missionId = 30005;
        task_npc_ld.battleState = NPCBattleState.BattleAndSendMissionParam;


        task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10106);
        task_npc_ld.areaType = GameAreaType.Road3_T5_H1_L1;
        task_npc_ld.loadState = LoadState.LoadAndActive;
        task_npc_ld.missionId = 30400;
        task_npc_ld.battleState = NPCBattleState.BattleAndSendMissionParam;

        FastTravelPoint ftp = new FastTravelPoint();
        ftp.mapArea = MapAreaType.TM_TEST;
        ftp.gameArea = GameAreaType.TEST_F1_A1;
        ftp.roleDir = RoleDir.up;
        ftp.x = 13;
        ftp.y = 62;
        // The second argument is null. The mission is marked Finished and control is restored only
        // from the third argument, after the travel to TEST_F1_A1 at 13, 62 facing up.
        MapManager.Instance.FastTravel(ftp, null, () => {
            SetState(Finished);
            GameUIControl.Instance.AllowControl();
        });
    }
}
