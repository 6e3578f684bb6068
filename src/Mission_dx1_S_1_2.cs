/*
 * Scripts a chained cutscene. It finds NPC k10038, walks the player right 3, plays a dialog, walks
 * her left 3 and down 2 and hides her, then walks the player left 3, down 2 and right 1. Her task
 * load data is first set to DX1_T1, loaded and active, then to DX1_T1_H1_L1 with DoNotLoad. The
 * mission is then Finished and a MissionParam goes to mission hashId + 1. HandleParam runs
 * whatever the state.
 */
using UnityEngine;
using DG.Tweening;

public class Mission_dx1_S_1_2 : Mission
{
    private NPCBase amy;
    private PlayerControl player;
    private GameData gameData;

    public override void HandleParam(MissionParam mp)
    {
        player = PlayerControl.Instance;
        FindNPCInCurrArea(npc => { amy = npc; }, "k10038", Procedure01);
        Debug.Log("Mission_dx1_S_1_2");
    }

    private void Procedure01()
    {
        #region 动画，朝着艾米方向走3步
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 3, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 0, 0.1f));
        player.StartMove(node, Procedure02);
        #endregion
    }

    private void Procedure02()
    {
        //讲话
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogId, Procedure03);
    }

    private void Procedure03()
    {
        //动画，艾米后退2步后消失
        #region 之字移动
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 3, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 2, 0.1f));
        amy.StartMove(node, Procedure04);
        #endregion
    }

    private void Procedure04()
    {
        //消失
        amy.gameObject.SetActive(false);
        // gameData is assigned here and reused in Procedure06, so Procedure06 must run after this
        // step.
        gameData = DataManager.I.currData;
        NPCLoadData taskNpc = gameData.GetTaskNPCLoadData("k10038");
        taskNpc.areaType = GameAreaType.DX1_T1;
        taskNpc.loadState = LoadState.LoadAndActive;
        Procedure05();
    }

    private void Procedure05()
    {
        #region 之字移动至树后方（临时停靠区域）
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 3, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 2, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        player.StartMove(node, Procedure06);
        #endregion
    }

    private void Procedure06()
    {
        #region 加载一个艾米npc至树后方
        NPCLoadData taskNpc = gameData.GetTaskNPCLoadData("k10038");
        taskNpc.areaType = GameAreaType.DX1_T1_H1_L1;
        // Overwrites, on the same load data, the DX1_T1 settings written in Procedure04.
        taskNpc.loadState = LoadState.DoNotLoad;
        SetState(Finished);
        MissionParam mp = new MissionParam
        {
            hashId = hashId + 1
        };
        MonoSingleton<MissionManager>.Instance.SendParam(mp);
        #endregion
    }
}
