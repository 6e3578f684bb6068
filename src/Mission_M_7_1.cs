/*
 * Scripts a longer scene with the assistant ("k10003"): short steps and dialogs, then a joint walk
 * right and a detour. After that the assistant reappears for the add-HP tutorial, and a final walk
 * and dialogs follow. Every step is chained through movement, exclamation-mark, dialog, coroutine
 * or tutorial callbacks, and the dialogs use pickUpDialogIds indices 0 through 5 in order. The
 * player's run flag is saved in isRun before the joint walk and restored in Procedure11. That last
 * step hides the assistant, stops it loading, sets the "k10001" NPC active with battle enabled for
 * the next main mission, and finishes this mission.
 */
using UnityEngine;
using System.Collections;

public class Mission_M_7_1 : Mission
{
    private NPCBase assistant;
    private PlayerControl player;
    private GameData gameData;
    private bool isRun;

    public Mission_M_7_1()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_M_7_1");

        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();
 


        FindNPCInCurrArea((NPCBase npc) =>
        {
            assistant = npc;
        }, "k10003", Procedure01);
    }

    private void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(assistant, Procedure01N);
        // SetDirection runs right after Play is started, so the assistant faces up while the mark
        // plays. The mark's callback then moves it one tile up.
        assistant.SetDirection(RoleDir.up);
    }
    
    private void Procedure01N()
    {
        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        assistant.StartMove(mcn, Procedure01N2);
    }

    private void Procedure01N2()
    {
        MapManager.Instance.StartCoroutine(Procedure01N3());
    }
    private IEnumerator Procedure01N3()
    {
        // Two 0.2 s pauses bracket the player's one-tile step down, separating it from the
        // assistant's step and from the first dialog.
        yield return new WaitForSeconds(0.2f);

        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));

        player.StartMove(mcn, Procedure01N4);
    }

    private void Procedure01N4()
    {
        MapManager.Instance.StartCoroutine(Procedure01N5());
    }

    private IEnumerator Procedure01N5()
    {
        yield return new WaitForSeconds(0.2f);
        Procedure02();
    }

    private void Procedure02()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure02N);
    }

    private void Procedure02N()
    {
        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        assistant.StartMove(mcn, Procedure03);
    }

    private void Procedure03()
    {
        isRun = player.bRun;
        if (isRun)
        {
            player.bRun = false;
        }
        MoveCtrlNode mcn = new MoveCtrlNode();
        // Both roles get an identical 6-tile move right. Only the player's move carries a
        // callback, so Procedure04 follows the player's arrival.
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.right, 6, 0.1f));
        assistant.StartMove(mcn);

        mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.right, 6, 0.1f));
     
        player.StartMove(mcn,Procedure04);
    }

    private void Procedure04()
    {

        GameData gameData = DataManager.I.currData;

        NPCLoadData nld;
        nld = gameData.GetTaskNPCLoadData("k10003");
        // Load data for "k10003" and "k10056" both point to area TEST_T2_H2_L1, set before the
        // dialog that precedes the assistant's exit.
        nld.areaType = GameAreaType.TEST_T2_H2_L1;
        nld.loadState = LoadState.LoadAndActive;

        nld = gameData.GetTaskNPCLoadData("k10056");
        nld.areaType = GameAreaType.TEST_T2_H2_L1;
        nld.loadState = LoadState.LoadAndActive;

        assistant.SetDirection(RoleDir.up);
        player.SetDirection(RoleDir.up);
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[1],Procedure05);
    }

    private void Procedure05()
    {
        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        assistant.StartMove(mcn,Procedure05N);
    }

    private void Procedure05N()
    {
        // The assistant is hidden once its one step up ends. The player then walks right 1 and up
        // 2 alone.
        assistant.gameObject.SetActive(false);
        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.up, 2, 0.1f));
        player.StartMove(mcn,Procedure06);
    }

    private void Procedure06()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(player,Procedure06N);

     
    }

    private void Procedure06N()
    {
        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.up, 4, 0.1f));
        // The player's path goes up 4, left 6 and up 3 before the assistant is shown again.
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.left, 6, 0.1f));
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.up, 3, 0.1f));
        player.StartMove(mcn, Procedure07);
    }

    private void Procedure07()
    {
        player.TowardToRole(assistant);
        FindNPCInCurrArea((NPCBase npc) =>
        {
            assistant = npc;
        }, "k10003");
        // After the lookup for "k10003", the assistant is made active again and turned toward the
        // player for the third dialog.
        assistant.gameObject.SetActive(true);
        assistant.TowardToRole(player);
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[2],Procedure07N);
    }

    private void Procedure07N()
    {
        Debug.Log("精靈恢復");
        assistant.SetDirection(RoleDir.up);
        player.SetDirection(RoleDir.up);
        // The scene continues only when AddHPTutorial invokes the callback stored here, which is
        // Procedure08N. isOpen and the tip index are set inside the panel's load callback, so they
        // apply only once the panel exists.
        GameUIControl.Instance.LoadUINP(GameUIType.pnl_AddHP_tutorial, (GameObject go) =>
        {
           Panel_Control.Instance.ShowUI(true);
           MonoSingleton<AddHPTutorial>.Instance.isOpen = true;
           MonoSingleton<AddHPTutorial>.Instance.callback = Procedure08N;
           UISingleton<UIAddHPTutorial>.Instance.ShowTip(1);
        });		
    }

    private void Procedure08N()
    {
        Debug.Log("精靈恢復完畢");

        assistant.TowardToRole(player);
        player.TowardToRole(assistant);
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[3], Procedure08);

    }

    private void Procedure08()
    {
        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.down, 3, 0.1f));
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.right, 2, 0.1f));
        assistant.StartMove(mcn, Procedure09);
    }

    private void Procedure09()
    {
        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.right, 8, 0.1f));
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.down, 2, 0.1f));
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        // The assistant's 8-right, 2-down, 1-right path runs without a callback. The player's
        // longer path decides when dialog 4 opens.
        assistant.StartMove(mcn);

        mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.down, 3, 0.1f));
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.right, 8, 0.1f));
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.down, 3, 0.1f));
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.right, 2, 0.1f));
        player.StartMove(mcn,Procedure09N);
    }

    private void Procedure09N()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[4],Procedure10);
    }

    private void Procedure10()
    {
        assistant.TowardToRole(player);
        player.TowardToRole(assistant);
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[5],Procedure10N);
    }

    private void Procedure10N()
    {
        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.left, 2, 0.1f));
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.down, 2, 0.1f));
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.left, 2, 0.1f));
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
        assistant.StartMove(mcn, Procedure11);
    }

    private void Procedure11()
    {
        if (isRun)
        {
            player.bRun = true;
        }

        assistant.gameObject.SetActive(false);


        GameData gameData = DataManager.I.currData;
        NPCLoadData nld;

        nld = gameData.GetTaskNPCLoadData("k10003");
        // The assistant stops loading after this scene, and the "k10001" NPC is set active with
        // battle enabled. A battle with it then sends the next main mission's parameter.
        nld.loadState = LoadState.DoNotLoad;

        nld = gameData.GetTaskNPCLoadData("k10001");
        nld.loadState = LoadState.LoadAndActive;
        nld.battleState = NPCBattleState.BattleAndSendMissionParam;
        nld.missionId = GetNextMainMissionId(0);

        SetState(MissionState.Finish);
        GameUIControl.Instance.AllowControl();
    }
}
