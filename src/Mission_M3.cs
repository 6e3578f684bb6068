/*
 * Two missions script the early rival encounters. Mission_M_3_1 takes the rival from the battle
 * parameter, finds the assistant and runs three dialogs. It then plays the battle tutorial while
 * the rival is briefly armed with this mission's own id. After the tutorial callback, two more
 * dialogs run, the assistant walks off and is hidden, and the rival is armed with the next main
 * mission. Mission_M_4_1 runs a short dialog-and-move scene, then makes the rival the player's
 * henchman and records this in the save data.
 */
using UnityEngine;
using DG.Tweening;


public class Mission_M_3_1 : Mission
{

    private NPCBase assistant;
    private NPCBase rival;
    private PlayerControl player;
    private GameData gameData;

    public Mission_M_3_1()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        player = PlayerControl.Instance;
        // Kept in the field for ProcedureFight. Procedure10 reads the same data into a local of
        // the same name.
        gameData = DataManager.I.currData;
        GameUIControl.Instance.NotAllowControl();
        // Direct cast, so any other MissionParam type throws InvalidCastException.
        rival = ((BattleMissionParam)mp).npc;
        FindNPCInCurrArea((npc) =>
        {
            assistant = npc;
        }, "k10003", () =>
        {
            Procedure01();
        }, null);
    }

    private void Procedure01()
    {
        rival.gameObject.SetActive(true);
        MapManager.Instance.GetExcalmatoryMark().Play(rival, () =>
        {
            Procedure02();
        });
    }

    private void Procedure02()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
        rival.StartMove(node, () =>
        {
            Procedure03();
        });
    }

    private void Procedure03()
    {
        rival.TowardToRole(player);
        player.TowardToRole(rival);
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], () =>
        {
            Procedure04();
        });
    }

    private void Procedure04()
    {
        player.TowardToRole(assistant);
        MapManager.Instance.GetExcalmatoryMark().Play(assistant, () =>
        {
            Procedure05();
        });
    }

    private void Procedure05()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], () =>
        {
            Procedure06();
        });
    }

    private void Procedure06()
    {
        rival.TowardToRole(player);
        player.TowardToRole(rival);
        UIDialogMenu.Instance.Open(pickUpDialogIds[2], () =>
        {
            ProcedureFight();
        });
    }
    private void ProcedureFight()
    {
        NPCLoadData ld;
        ld = gameData.GetTaskNPCLoadData("k10004");
        ld.loadState = LoadState.LoadAndActive;
        ld.battleState = NPCBattleState.BattleAndSendMissionParam;
        // Before the tutorial, k10004 is set to send this mission's hashId rather than the next
        // main mission.
        ld.missionId = hashId;
        ld = gameData.GetTaskNPCLoadData("k10003");
        ld.loadState = LoadState.LoadAndActive;
        ld.battleState = NPCBattleState.DoNotBattle;
        BattleTutorial.Instance.Play(BattleTutorial.Mode.Normal, () =>
              {
                  Procedure07();
              });
        // The rival's battle trigger is switched off right after Play is called, without waiting
        // for the tutorial callback.
        ld = gameData.GetTaskNPCLoadData("k10004");
        ld.battleState = NPCBattleState.DoNotBattle;
    }

    private void Procedure07()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[3], () =>
        {
            Procedure08();
        });
    }

    private void Procedure08()
    {
        player.TowardToRole(assistant);
        UIDialogMenu.Instance.Open(pickUpDialogIds[4], () =>
        {
            Procedure09();
        });
    }


    private void Procedure09()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 9, 0.1f));
        assistant.StartMove(node, () =>
        {
            Procedure10();
        });

    }

    private void Procedure10()
    {
        assistant.gameObject.SetActive(false);
        NPCLoadData ld;
        GameData gameData = DataManager.I.currData;
        ld = gameData.GetTaskNPCLoadData("k10004");
        ld.areaType = GameAreaType.TEST_F1_A1;
        ld.loadState = LoadState.LoadAndActive;
        ld.battleState = NPCBattleState.BattleAndSendMissionParam;
        // The logged id is the one the rival's battle trigger will now send.
        ld.missionId = GetNextMainMissionId();
        Debug.Log("ld.missionId=" + ld.missionId);
        ld = gameData.GetTaskNPCLoadData("k10003");
        ld.areaType = GameAreaType.TEST_F1_A1;
        ld.loadState = LoadState.DoNotLoad;
        SetState(Finished);
        GameUIControl.Instance.AllowControl();
        // The rival's dialog opens after control is restored, with no callback.
        UIDialogMenu.Instance.Open(rival, null);
    }
}


public class Mission_M_4_1 : Mission
{
    private NPCBase rival;
    private PlayerControl player;

    public Mission_M_4_1()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();
        FindNPCInCurrArea((npc) =>
        {
            rival = npc;
        }, "k10004", () =>
        {
            Procedure01();
        }, null);
    }

    private void Procedure01()
    {
        rival.TowardToRole(player);
        player.TowardToRole(rival);
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], () =>
        {
            Procedure02();
        });
    }

    private void Procedure02()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        // Together with Procedure04, the rival walks 3 left, shows the mark, then walks the same 3
        // back.
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 3, 0.1f));
        rival.StartMove(node, () =>
        {
            Procedure03();
        });
    }

    private void Procedure03()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(rival, () =>
        {
            Procedure04();
        });
    }

    private void Procedure04()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 3, 0.1f));
        rival.StartMove(node, () =>
        {
            Procedure05();
        });
    }

    private void Procedure05()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], () =>
        {
            Procedure06();
        });
    }

    private void Procedure06()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        // The player detours down, left and up, ending 2 columns left of the start on the same
        // row.
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 2, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        player.StartMove(node, () =>
        {
            Procedure07();
        });
    }

    private void Procedure07()
    {
        player.SetDirection(RoleDir.left);
        rival.SetDirection(RoleDir.left);
        player.ChangePlayState(PlayState.idle);
        // The rival becomes the player's henchman. Its own load entry is set to DoNotLoad below,
        // and HenchmanLoadData stores its key with the current map and game area in the save data.
        player.SetHenchman(rival);
        GameData gameData = DataManager.I.currData;
        NPCLoadData ld;

        ld = gameData.GetTaskNPCLoadData("k10008");
        ld.areaType = GameAreaType.TEST_F2_A1;
        ld.loadState = LoadState.LoadAndActive;

        ld = gameData.GetTaskNPCLoadData("k10004");
        ld.battleState = NPCBattleState.DoNotBattle;
        ld.areaType = GameAreaType.TEST_F1_A1;
        ld.loadState = LoadState.DoNotLoad;

        HenchmanLoadData hld = new HenchmanLoadData();
        hld.key = rival.nameKey;
        hld.mapArea = TransferManager.Instance.currMapArea;
        hld.gameArea = TransferManager.Instance.currGameArea;
        gameData.henchmanData = hld;

        SetState(Finished);
        GameUIControl.Instance.AllowControl();


    }

}
