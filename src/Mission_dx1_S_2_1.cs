/*
 * Scripts a multi-step cutscene with NPC k10105 that runs only when the mission is UnLocked. It
 * sets PickUped at once, so a later HandleParam call does nothing. An exclamation mark plays over
 * the NPC, then four dialogs alternate with scripted moves. In each move the callback sits on one
 * walker's path, the player's except in Procedure07, and that callback drives the next step. It
 * ends by setting Finished (and Awarded when immediately is set) and storing the player's tile as
 * the NPC's position.
 */
using UnityEngine;
using DG.Tweening;

public class Mission_dx1_S_2_1 : Mission
{
    private NPCBase treeManager;
    private PlayerControl player;
    private GameData gameData;


    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_dx1_S_2_1=" + state);
        if (state == UnLocked)
        {
            SetState(PickUped);
            player = PlayerControl.Instance;
            GameUIControl.Instance.NotAllowControl();
            FindNPCInCurrArea(npc => { treeManager = npc; }, "k10105", Procedure01);
        }
    }
    //主角所处位置为之字移动到的目标，左边最边上
    private void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(treeManager, Procedure02);
    }

    private void Procedure02()
    {
        //讲话
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure03);
    }

    private void Procedure03()
    {
        #region 内部执行刹车
        // Resets the bicycle and run buttons and sets the player idle before StartMove is given a
        // node.
        Panel_Control.Instance.ResetBicycleBtn(false);
        Panel_Control.Instance.ResetRunBtn(false);
        player.ChangePlayState(PlayState.idle);
        #endregion

        #region 动画、树人之字移动上方
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 5, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        treeManager.StartMove(node);
        node = new MoveCtrlNode();
        // Both moves start together; relative to its start, the player ends one tile further left
        // and one further up than the NPC does relative to its own start.
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 5, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 2, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        player.StartMove(node, Procedure04);
        #endregion

    }

    private void Procedure04()
    {
        //讲话
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[1], Procedure05);
    }

    private void Procedure05()
    {
        #region 动画、树人之字移动至主角右边
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 4, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 0, 0.1f));
        treeManager.StartMove(node);
        node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 2, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 4, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 0, 0.1f));
        player.StartMove(node, Procedure06);
        #endregion

    }

    private void Procedure06()
    {
        //讲话
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[2], Procedure07);
    }

    private void Procedure07()
    {
        #region 树人和曼丹一起之字移动至马斯科特和老伊古尔面前
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 2, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        // Here the NPC's move carries the callback, and the player is given no move in this step.
        treeManager.StartMove(node, Procedure07N);
        #endregion
    }

    private void Procedure07N()
    {
        #region 树人马斯科特和老伊古尔面前左右转
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 5, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 0, 0.1f));
        treeManager.StartMove(node);

        node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 6, 0.1f));
        // Procedure08 waits only on the player's down 6, while the NPC's down 5 runs alongside it.
        player.StartMove(node, Procedure08);
        #endregion
    }

    private void Procedure08()
    {
        //讲话
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[3], Procedure08N);
    }

    private void Procedure08N()
    {
        #region 树人之字移动到最左边的背包这边
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        treeManager.StartMove(node);
        #endregion
        //待定秒后继续行动
        LogicHelper.WaitForSeconds(Procedure09, 1f);
    }

    private void Procedure09()
    {
        treeManager.SetDirection(RoleDir.right);
        SetState(Finished);
        if (immediately)
        {
            SetState(Awarded);
        }
        gameData = DataManager.I.currData;
        NPCLoadData taskNpc = gameData.GetTaskNPCLoadData("k10105");
        taskNpc.areaType = GameAreaType.DX1_T2;
        taskNpc.loadState = LoadState.DoNotLoad;
        taskNpc.battleState = NPCBattleState.DoNotBattle;
        // The player's current tile, after the down 6 in Procedure07N, is copied into the load
        // data, together with usePositionSettings = true.
        taskNpc.x = player.tX;
        taskNpc.y = player.tY;
        taskNpc.usePositionSettings = true;
        GameUIControl.Instance.AllowControl();
    }
}
