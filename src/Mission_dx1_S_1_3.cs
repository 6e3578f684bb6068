/*
 * Scripts a cutscene in which NPC k10038 and the player both walk right 8 and up 9, and the player
 * then goes one more tile right and one up. Only the player's move continues the sequence. The two
 * face each other for a dialog, the player turns up, and the mission becomes Finished (and Awarded
 * when immediately is set). Load data then puts k10038 in DX1_T1 with battles off, and NPC k10105
 * in DX1_T2 with missionId 30055 and BattleAndSendMissionParam, before input returns.
 */
using UnityEngine;
using DG.Tweening;

public class Mission_dx1_S_1_3 : Mission
{
    private NPCBase amy;
    private PlayerControl player;
    private GameData gameData;

    public override void HandleParam(MissionParam mp)
    {
        player = PlayerControl.Instance;
        FindNPCInCurrArea(npc => { amy = npc; }, "k10038", Procedure01);
        Debug.Log("Mission_dx1_S_1_3");
    }

    private void Procedure01()
    {
        #region 艾米之字移动至临时停靠点，并停靠背包边上
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 8, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 9, 0.1f));
        // Started without a callback, so the sequence does not wait for her to arrive.
        amy.StartMove(node);
        #endregion

        #region 主角之字前往艾米背包边上
        node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 8, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 9, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        player.StartMove(node, Procedure02);
        #endregion
    }

    private void Procedure02()
    {
        player.TowardToRole(amy);
        amy.TowardToRole(player);
        //讲话
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogId, Procedure03);
    }

    private void Procedure03()
    {
        player.SetDirection(RoleDir.up);
        Procedure04();
    }

    private void Procedure04()
    {
        SetState(Finished);
        if (immediately)
        {
            SetState(Awarded);
        }
        gameData = DataManager.I.currData;
        NPCLoadData taskNpc = gameData.GetTaskNPCLoadData("k10038");
        taskNpc.areaType = GameAreaType.DX1_T1;
        taskNpc.loadState = LoadState.LoadAndActive;
        taskNpc.battleState = NPCBattleState.DoNotBattle;
        taskNpc = gameData.GetTaskNPCLoadData("k10105");
        taskNpc.areaType = GameAreaType.DX1_T2;
        taskNpc.loadState = LoadState.LoadAndActive;
        taskNpc.missionId = 30055;
        taskNpc.battleState = NPCBattleState.BattleAndSendMissionParam;
        GameUIControl.Instance.AllowControl();
    }
}
