/*
 * Stages a scene between the player, darkelu (k10007), martha (k10006) and assistant (k10003) that
 * includes a story battle, then retires those three and activates k10016 for the next main
 * mission. Each ProcedureNN hands the next one to a move, a dialog or a mark animation as its
 * completion callback. Procedures 06, 10 and 13 call the next step directly instead. The player's
 * running flag is saved in isRun, switched off for the scripted walk and restored in Procedure18.
 * Control stays disabled from HandleParam until Procedure18 ends.
 */
using UnityEngine;

public class Mission_4_M_1_1 : Mission {
    NPCBase darkelu, martha, assistant;
    PlayerControl player;
    GameData gameData;
    /// <summary>
    /// Holds the player's bRun value from before Procedure02 cleared it; Procedure18 reads it back.
    /// </summary>
    bool isRun;

    public Mission_4_M_1_1() {
    }

    public override void HandleParam(MissionParam mp) {
        Debug.Log("Mission_4_M_1_1");

        player = PlayerControl.Instance;

        GameUIControl.Instance.NotAllowControl();

        //找npc 黛克鲁
        FindNPCInCurrArea((npc) => {
            darkelu = npc;
        }, NPCIdName.k10007);

        //找npc 阿宝
        FindNPCInCurrArea((npc) => {
            assistant = npc;
        }, NPCIdName.k10003);

        //找npc 马莎过
        FindNPCInCurrArea((npc) => {
            // Only this third lookup is given Procedure01, so the scene starts from it; the two
            // lookups above pass no continuation.
            martha = npc;
        }, NPCIdName.k10006, Procedure01);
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
        // Walks the player left and then up toward darkelu, stopping one tile short in Y. Player
        // (20,10) and darkelu (17,14) give offX 3 and offY 14-10-1 = 3.
        int offY = darkelu.tY - player.tY - 1;
        int offX = player.tX - darkelu.tX;
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, offX, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, offY, 0.1f));
        player.StartMove(node, Procedure03);
    }

    void Procedure03() {
        darkelu.TowardToRole(player);
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure04);
    }

    void Procedure04() {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
        // Martha makes a three-step entrance, and Procedure05 opens the next dialog only after she
        // stops.
        martha.StartMove(node, Procedure05);
    }

    void Procedure05() {
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], Procedure06);
    }

    void Procedure06() {
        darkelu.TowardToRole(martha);
        Procedure07();
    }

    void Procedure07() {
        UIDialogMenu.Instance.Open(pickUpDialogIds[2], Procedure08);
    }

    void Procedure08() {
        assistant.gameObject.SetActive(true);

        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 4, 0.1f));
        assistant.StartMove(node, Procedure09);
    }

    void Procedure09() {
        darkelu.SetDirection(RoleDir.down);
        UIDialogMenu.Instance.Open(pickUpDialogIds[3], Procedure10);
    }

    void Procedure10() {
        Procedure11();
    }

    void Procedure11() {
        UIDialogMenu.Instance.Open(pickUpDialogIds[4], Procedure12);
    }

    void Procedure12() {
        assistant.TowardToRole(player);
        UIDialogMenu.Instance.Open(pickUpDialogIds[5], Procedure13);
    }

    void Procedure13() {
        assistant.TowardToRole(martha);
        Procedure14();
    }

    void Procedure14() {
        // On a win the chain continues with Procedure15. The lose callback only logs, so nothing
        // in this class resumes the scene or restores control after a loss.
        StartStroyBattle(() => {
            Debug.Log("win");
            Procedure15();
        }, () => {
            Debug.Log("lose");
        }, true);
    }

    void Procedure15() {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 7, 0.1f));
        // Martha and darkelu start moving together. Martha's completion only hides her, and the
        // chain advances from darkelu's callback, whose route is one step longer.
        martha.StartMove(node, () => martha.gameObject.SetActive(false));

        node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 2, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 7, 0.1f));
        darkelu.StartMove(node, () => {
            darkelu.gameObject.SetActive(false);
            Procedure16();
        });
    }

    void Procedure16() {
        assistant.TowardToRole(player);
        UIDialogMenu.Instance.Open(pickUpDialogIds[6], Procedure17);
    }

    void Procedure17() {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 2, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        assistant.StartMove(node, Procedure18);
    }

    void Procedure18() {
        assistant.gameObject.SetActive(false);
        // Running is restored only if it was on when Procedure02 cleared it.
        if (isRun) {
            player.bRun = true;
        }

        NPCLoadData task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10007);
        task_npc_ld.areaType = GameAreaType.Huo_T2;
        task_npc_ld.loadState = LoadState.DoNotLoad;

        task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10006);
        task_npc_ld.areaType = GameAreaType.Huo_T2;
        task_npc_ld.loadState = LoadState.DoNotLoad;

        task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10003);
        task_npc_ld.areaType = GameAreaType.Huo_T2;
        task_npc_ld.loadState = LoadState.DoNotLoad;

        // k10016 is placed in Huo_T2_DX_L4 with BattleAndSendMissionParam and the next main
        // mission id; Mission_4_M_2_1 is the scene that looks up k10016.
        task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10016);
        task_npc_ld.areaType = GameAreaType.Huo_T2_DX_L4;
        task_npc_ld.loadState = LoadState.LoadAndActive;
        task_npc_ld.battleState = NPCBattleState.BattleAndSendMissionParam;
        task_npc_ld.missionId = GetNextMainMissionId();

        SetState(Finished);

        GameUIControl.Instance.AllowControl();
    }
}
