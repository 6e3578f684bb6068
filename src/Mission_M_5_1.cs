/*
 * Scripts a short scene with the NPC "k10001" (xiaoyu). After a 1 s pause and an exclamation mark,
 * xiaoyu steps down and right to the player, the two face each other and a dialog plays. The steps
 * are chained through callbacks and coroutines started on MapManager. The final step rewrites load
 * data for three task NPCs, finishes the mission, restores control and turns on the run-shoes
 * action.
 */
using UnityEngine;
using System.Collections;

public class Mission_M_5_1 : Mission
{
    private NPCBase xiaoyu;
    private PlayerControl player;
    private GameData gameData;
    public Mission_M_5_1()
    {
       
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("跑鞋");
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea((NPCBase npc) =>
        {
            xiaoyu = npc;
        }, "k10001", Procedure01);
    }

    private void Procedure01()
    {
        // MapManager hosts the coroutine; this mission class starts it there rather than running
        // it itself.
        MapManager.Instance.StartCoroutine(Procedure01N());
    }

    private IEnumerator Procedure01N()
    {
        yield return new WaitForSeconds(1);
        MapManager.Instance.GetExcalmatoryMark().Play(xiaoyu, Procedure02);
    }

    private void Procedure02()
    {
        MapManager.Instance.StartCoroutine(Procedure02N());
    }



    private IEnumerator Procedure02N()
    {

        yield return new WaitForSeconds(1f);
     
        // The player turns left before xiaoyu's two-step approach, down 1 and then right 1.
        player.SetDirection(RoleDir.left);

        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        xiaoyu.StartMove(mcn, Procedure03);
    }

    private void Procedure03()
    {
        // Both roles turn toward each other before the dialog, so the facing does not depend on
        // where the walk ended.
        player.TowardToRole(xiaoyu);
        xiaoyu.TowardToRole(player);
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure04);
    }

    private void Procedure04()
    {

        GameData gameData = DataManager.I.currData;
        NPCLoadData nld;
        nld = gameData.GetTaskNPCLoadData("k10003");
        nld.areaType = GameAreaType.TEST_T2;
        nld.loadState = LoadState.LoadAndActive;
        nld = gameData.GetTaskNPCLoadData("k10004");
        nld.areaType = GameAreaType.TEST_T1;
        nld.loadState = LoadState.DoNotLoad;

        nld = gameData.GetTaskNPCLoadData("k10001");
        // xiaoyu stays in area TEST_T1_H4_L1 but is set to DoNotBattle, unlike the battle-enabled
        // setting used elsewhere for this NPC.
        nld.areaType = GameAreaType.TEST_T1_H4_L1;
        nld.loadState = LoadState.LoadAndActive;
        nld.battleState = NPCBattleState.DoNotBattle;

        SetState(MissionState.Finish);
        GameUIControl.Instance.AllowControl();
        // Passing true to ActionRunShoes is the last step, run after the mission is already marked
        // finished.
        Panel_Control.Instance.ActionRunShoes(true);

    }
}
