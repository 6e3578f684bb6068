/*
 * Plays a scene with k12112, k10007 and the boss k12119 that leads into a story battle, in two
 * variants chosen by the saved step. At step 0 a coroutine waits until k12112 can be found. It
 * then pans the camera to k10007, plays dialogs 0 and 1, walks k12112 and the player into position
 * and starts the battle. At later steps the "L" chain replays a shorter lead-in with dialogs 5 and
 * 6. A win on either path continues in Procedure08: k10007 leaves and stops loading, and the boss
 * walks off to TEST_T3_H3_L2 tied to the next main mission. After a last dialog the mission
 * finishes. Losing the step-0 battle advances the step, so the next run takes the L chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Mission_M_13_1 : Mission
{

    private NPCBase employee1;//克
    /// <summary>
    /// NPC k10007, looked up in HandleParam and again in load_handler.
    /// </summary>
    private NPCBase darkelu;
    /// <summary>
    /// NPC k12119, which is moved out of this area after the win.
    /// </summary>
    private NPCBase boss1;

    private PlayerControl player = null;//玩家

    GameData gameData;

    private bool isRun;

    public Mission_M_13_1()
    {

    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_M_13_1");
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();
        int st = GetCurentStep();
        Debug.Log("st=" + st);
        FindNPCInCurrArea((npc) => {
            employee1 = npc;
        }, "k12112");
        FindNPCInCurrArea((npc) => {
            darkelu = npc;
        }, "k10007");
        FindNPCInCurrArea((npc) => {
            boss1 = npc;
        }, "k12119");//boss
        if (st==0)
        {
            // The step-0 scene waits for k12112 through a coroutine hosted on MapManager instead
            // of starting right away.
            MapManager.Instance.StartCoroutine(load_handler());   
        }
        else
        {
            Procedure01L();
        }
    }

    /// <summary>
    /// Waits one second and looks up k12112 again. If it is still not found it starts a new copy of
    /// itself for another second, repeating until the NPC appears. Then it fills darkelu and boss1
    /// and starts Procedure01.
    /// </summary>
    private IEnumerator load_handler()
    {
        yield return new WaitForSeconds(1f);

        FindNPCInCurrArea((npc) => {
            employee1 = npc;
        }, "k12112");
        if (employee1 == null)
        {
            Debug.Log("employee1 null2");
            MapManager.Instance.StartCoroutine(load_handler());
        }
        else
        {
            FindNPCInCurrArea((npc) => {
                darkelu = npc;
            }, "k10007");
            FindNPCInCurrArea((npc) => {
                boss1 = npc;
            }, "k12119");//boss
            Procedure01();
        }
    }

    private void Procedure01L()
    {
        Debug.Log("sfsfsf");
        employee1.SetDirection(RoleDir.down);
        // The exclamation mark plays over the player here, while the step-0 variant shows it over
        // k12112 first.
        MapManager.Instance.GetExcalmatoryMark().Play(player, new System.Action(Procedure02L));
    }

    private void Procedure02L()
    {
        // In the L chain the run flag is saved here; in the step-0 chain Procedure04 saves it.
        // Procedure15 restores it on either path.
        isRun = player.bRun;
        if (isRun)
        {
            player.bRun = false;
        }
        MoveCtrlNode move = new MoveCtrlNode();
        move.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        player.StartMove(move, new System.Action(Procedure03L));
    }

    private void Procedure03L()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[5], new System.Action(Procedure04L));
    }

    private void Procedure04L()
    {
        MoveCtrlNode move = new MoveCtrlNode();
        move.moveDatas.Add(new MoveCtrlData(RoleDir.right, 6, 0.1f));
        move.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        // The NPC's walk has no callback; only the player's identical walk continues the chain, so
        // both move the same route side by side.
        employee1.StartMove(move, null);
        move = new MoveCtrlNode();
        move.moveDatas.Add(new MoveCtrlData(RoleDir.right, 6, 0.1f));
        move.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        player.StartMove(move, new System.Action(Procedure05L));
    }

    private void Procedure05L()
    {
        // Two facing pairs: k10007 with the player and the boss with k12112, before dialog 6.
        darkelu.TowardToRole(player);
        boss1.TowardToRole(employee1);
        player.TowardToRole(darkelu);
        employee1.TowardToRole(boss1);
        UIDialogMenu.Instance.Open(pickUpDialogIds[6], new System.Action(Procedure06L));
    }

    private void Procedure06L()
    {
        MoveCtrlNode move = new MoveCtrlNode();
        move.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        move.moveDatas.Add(new MoveCtrlData(RoleDir.right, 0, 0.1f));
        player.StartMove(move, new System.Action(Procedure07L));
    }

    private void Procedure07L()
    {
        // A win joins the shared ending at Procedure08. A loss in this variant clears
        // Mission.storying but leaves the step as it is.
        StartStroyBattle(new System.Action(Procedure08), new System.Action(() => {
            Debug.Log("lose");
            Mission.storying = null;
        }), true);
    }

    private void Procedure01()
    {

        MapManager.Instance.GetExcalmatoryMark().Play(employee1, new System.Action(Procedure02));
    }

    private void Procedure02()
    {
        player.SetDirection(RoleDir.right);
        MapManager.Instance.GetExcalmatoryMark().Play(player, new System.Action(Procedure02N1));
    }

    private void Procedure02N1()
    {
        // The camera moves to k10007's tile. Procedure02N3 holds it there for two seconds in a
        // coroutine before moving it back and opening dialog 0.
        MapCameraControl.Instance.Come(darkelu.tX, darkelu.tY, new System.Action(Procedure02N2));
    }

    private void Procedure02N2()
    {
        MapManager.Instance.StartCoroutine(Procedure02N3());
    }

    private IEnumerator Procedure02N3()
    {
        yield return new WaitForSeconds(2);
        MapCameraControl.Instance.Back(new System.Action(() => { Procedure03(); }));
    }


    private void Procedure03()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], new System.Action(Procedure04));
    }

    private void Procedure04()
    {
        isRun = player.bRun;
        if (isRun)
        {
            player.bRun = false;
        }
        MoveCtrlNode move = new MoveCtrlNode();
        move.moveDatas.Add(new MoveCtrlData(RoleDir.right, 6, 0.1f));
        move.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        employee1.StartMove(move, null);
        move = new MoveCtrlNode();
        move.moveDatas.Add(new MoveCtrlData(RoleDir.right, 6, 0.1f));
        move.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        player.StartMove(move, new System.Action(Procedure05));
    }

    private void Procedure05()
    {
        darkelu.TowardToRole(player);
        boss1.TowardToRole(employee1);
        player.TowardToRole(darkelu);
        employee1.TowardToRole(boss1);
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], new System.Action(Procedure06));
    }

    private void Procedure06()
    {
        MoveCtrlNode move = new MoveCtrlNode();
        move.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        move.moveDatas.Add(new MoveCtrlData(RoleDir.right, 0, 0.1f));
        player.StartMove(move, new System.Action(Procedure07));
    }

    private void Procedure07()
    {
        StartStroyBattle(new System.Action(Procedure08), new System.Action(() => {
            Debug.Log("lose");
            // A loss here advances the step, so the next HandleParam goes to the L chain.
            SetStep(GetCurentStep() + 1, false);
            Mission.storying = null; }), true);
    }

    private void Procedure08()
    {
        Debug.Log("win");
        //向右邊移動1格
        MoveCtrlNode move = new MoveCtrlNode();
        move.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        player.StartMove(move, new System.Action(Procedure08N));
    }

    private void Procedure08N()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[2], new System.Action(Procedure08N2));
    }
    
    private void Procedure08N2()
    {
        MoveCtrlNode move = new MoveCtrlNode();
        move.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
        move.moveDatas.Add(new MoveCtrlData(RoleDir.left, 7, 0.1f));
        move.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
        // k10007 walks down 1, left 7 and down 1 before it is removed in Procedure09.
        darkelu.StartMove(move, new System.Action(Procedure09));
    }

    private void Procedure09()
    {
        //***darkelu離開***
        darkelu.gameObject.SetActive(false);
        NPCLoadData nPCLoadData = DataManager.I.currData.GetTaskNPCLoadData("k10007");
        // Hiding the object covers the current scene; DoNotLoad records in the save data that
        // k10007 is no longer loaded.
        nPCLoadData.loadState = LoadState.DoNotLoad;
        Procedure10();
    }

    private void  Procedure10()
    {
        MoveCtrlNode move = new MoveCtrlNode();
        move.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
        boss1.StartMove(move, new System.Action(Procedure11));
    }

    private void Procedure11()
    {
        boss1.TowardToRole(player);
        UIDialogMenu.Instance.Open(pickUpDialogIds[3], new System.Action(Procedure12));
    }
    
    private void Procedure12()
    {
        MoveCtrlNode move = new MoveCtrlNode();
        move.moveDatas.Add(new MoveCtrlData(RoleDir.up, 5, 0.1f));
        // The boss walks up 5 tiles, then Procedure13 hides it and moves it in the save data.
        boss1.StartMove(move, new System.Action(Procedure13));
    }

    private void Procedure13()
    {
        boss1.gameObject.SetActive(false);
        NPCLoadData nPCLoadData = DataManager.I.currData.GetTaskNPCLoadData("k12119");
        nPCLoadData.areaType = GameAreaType.TEST_T3_H3_L2;
        nPCLoadData.loadState = LoadState.LoadAndActive;
        // The boss now sits in TEST_T3_H3_L2 with a battle that sends a mission parameter, and its
        // mission id is the next main mission.
        nPCLoadData.battleState = NPCBattleState.BattleAndSendMissionParam;
        nPCLoadData.missionId = GetNextMainMissionId(0);
        Procedure14();
    }

    private void Procedure14()
    {
        employee1.TowardToRole(player);
        player.TowardToRole(employee1);
        UIDialogMenu.Instance.Open(pickUpDialogIds[4], new System.Action(Procedure15));
    }

    private void Procedure15()
    {
        if (isRun)
        {
            player.bRun = true;
        }
        GameData gameData = DataManager.I.currData;
        NPCLoadData nPCLoadData = gameData.GetTaskNPCLoadData("k12112");//克
        nPCLoadData.areaType = GameAreaType.TEST_T3_H3_L1;
        // k12112 stays in TEST_T3_H3_L1 but no longer starts a battle.
        nPCLoadData.battleState = NPCBattleState.DoNotBattle;
        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }

}
