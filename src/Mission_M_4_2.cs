/*
 * Scripts a scene in which the player's henchman, held as rival, is detached and walks with the
 * player up to the NPC "k10008" (cline). The camera pans to cline, dialogs play, cline walks off
 * and is hidden, and a last dialog plays between rival and player. Each step starts an exclamation
 * mark, camera move, walk, wait or dialog and passes the next ProcedureNN as its callback.
 * Procedure11 clears the saved henchman, rewrites task NPC load data and finishes the mission. It
 * then forces the player to the born point, and Procedure12 runs after that move.
 */
using System.Collections;
using UnityEngine;
 
public class Mission_M_4_2 : Mission
{
    private NPCBase rival;
    private NPCBase cline;
    private PlayerControl player;
    private GameData gameData;
    public Mission_M_4_2()
    { 
    }
    public override void HandleParam(MissionParam mp)
    {
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();
        // The henchman reference is kept in rival before SetHenchman(null) detaches it, so rival
        // can still be moved and turned in later steps.
        rival = player.henchman;
        player.SetHenchman(null);

        FindNPCInCurrArea((NPCBase npc) =>
        {
            cline = npc;
        }, "k10008", Procedure01);
    }

    private void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(player, Procedure02N1);
        rival.SetDirection(RoleDir.up);
    }
    private void Procedure02N1()
    {

        // The camera pans to cline's tile, and the 2 s wait in Procedure02N3 holds it there before
        // Back returns it and the first dialog opens.
        MapCameraControl.Instance.Come(cline.tX, cline.tY, Procedure02N2);
    }

    private void Procedure02N2()
    {
        MapManager.Instance.StartCoroutine(Procedure02N3());
    }

    private IEnumerator Procedure02N3()
    {
        yield return new WaitForSeconds(2f);
        MapCameraControl.Instance.Back(delegate
        {
            Procedure02();
        });
    }

    private void Procedure02()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure03);
    }

    private void Procedure03()
    {
        MoveCtrlNode mcn = new MoveCtrlNode();
        // The player gets 9 tiles up and rival gets 8, so rival stops one tile behind. Only
        // rival's move carries a callback, so Procedure04 starts when rival arrives, whether or
        // not the player has finished.
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.up, 9, 0.1f));
        player.StartMove(mcn);

        mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.up, 8, 0.1f));
        rival.StartMove(mcn, Procedure04);


    }

    private void Procedure04()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(cline, Procedure05);
        cline.SetDirection(RoleDir.down);
    }
    private void Procedure05()
    {
        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        // Positive xGap means cline is to the right. Example: cline tX 12 and player tX 9 give 3,
        // so the player steps up 1 and then right 3 to reach cline's column. A zero or negative
        // gap adds no horizontal leg.
        int xGap = cline.tX - player.tX;
        if (xGap > 0)
        {
            mcn.moveDatas.Add(new MoveCtrlData(RoleDir.right, xGap, 0.1f));
        }
        player.StartMove(mcn, Procedure06);
    }

    private void Procedure06()
    {
        player.TowardToRole(cline);
 
        MoveCtrlNode mcn = new MoveCtrlNode();
        // The -1 stops rival one column short of the player. Example: player tX 12 and rival tX 9
        // give 2 right, followed by 3 up.
        int xGap = player.tX - rival.tX - 1;
        if (xGap > 0)
        {
            mcn.moveDatas.Add(new MoveCtrlData(RoleDir.right, xGap, 0.1f));
        }
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.up, 3, 0.1f));
        rival.StartMove(mcn, Procedure07);
    }

    private void Procedure07()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[1], Procedure08);
    }

    private void Procedure08()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[2], Procedure09);
    }

    private void Procedure09()
    {
        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.down, 6, 0.1f));
        cline.StartMove(mcn, Procedure10);
    }

    private void Procedure10()
    {
        cline.gameObject.SetActive(false);
        MapManager.Instance.StartCoroutine(Procedure10N());
 
    }

    private IEnumerator Procedure10N()
    {
        rival.TowardToRole(player);
        yield return new WaitForSeconds(1f);
        player.TowardToRole(rival);
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[3], Procedure11);
    }

    private void Procedure11()
    {

        // Clears the saved henchman to match the earlier SetHenchman(null), so the detached
        // companion is also gone from the current game data.
        DataManager.I.currData.henchmanData = null;

        GameData gameData = DataManager.I.currData;

        NPCLoadData nld;
        nld = gameData.GetTaskNPCLoadData("k10008");
        nld.areaType = GameAreaType.TEST_T2_H1_L1;
        nld.loadState = LoadState.LoadAndActive;

        nld = gameData.GetTaskNPCLoadData("k10004");
        nld.areaType = GameAreaType.TEST_F2_A1;
        nld.loadState = LoadState.DoNotLoad;

        Debug.Log("xx完成任務");
        SetState(MissionState.Finish);
        GameUIControl.Instance.AllowControl();
        // SetState and AllowControl run before the forced move to the born point. Procedure12
        // continues the scene after that move.
        MapManager.Instance.ForceToBornPoint(Procedure12);
  
    }

    private void Procedure12()
    {

        // rival is hidden after the relocation, and the "k10001" NPC is looked up in the new area
        // for the closing dialog.
        rival.gameObject.SetActive(false);

        NPCBase xiaoyu = null;

        FindNPCInCurrArea((NPCBase npc) =>
        {
            xiaoyu = npc;
        }, "k10001");
        NPCLoadData nld;
        nld = DataManager.I.currData.GetTaskNPCLoadData("k10001");
        nld.areaType = GameAreaType.TEST_T1_H4_L1;
        nld.loadState = LoadState.LoadAndActive;
        // With this battle state, the "k10001" NPC will send a mission parameter for the next main
        // mission when a battle with it happens.
        nld.battleState = NPCBattleState.BattleAndSendMissionParam;
        nld.missionId = GetNextMainMissionId(0);

        MonoSingleton<UIDialogMenu>.Instance.Open(xiaoyu);

    }

}
