/*
 * Scripts a cutscene that runs only when the mission is UnLocked. With input blocked, it finds NPC
 * k10038, plays a dialog, walks her off and hides her, then walks the player to a fixed tile and
 * sends a MissionParam to mission hashId + 1. Each step starts the next from a dialog or movement
 * callback, so the order is fixed, and amy and player must be set before the moves.
 */
using UnityEngine;
using DG.Tweening;

public class Mission_dx1_S_1_1 : Mission
{
    private NPCBase amy;
    private PlayerControl player;
    private GameData gameData;

    public override void HandleParam(MissionParam mp)
    {
        if (state == UnLocked)
        {
            player = PlayerControl.Instance;
            GameUIControl.Instance.NotAllowControl();
            FindNPCInCurrArea(npc => { amy = npc; }, "k10038", Procedure01);
        }
        Debug.Log("Mission_dx1_S_1_1");
    }

    private void Procedure01()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogId, Procedure02);
    }

    private void Procedure02()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 0, 0.1f));
        // A positive xGap means amy stands to the player's right; only then does the player first
        // step down one tile.
        int xGap = amy.tX - player.tX;
        Debug.Log("tX=" + xGap);
        if (xGap > 0)
        {
            MoveCtrlNode playerNode = new MoveCtrlNode();
            playerNode.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
            playerNode.moveDatas.Add(new MoveCtrlData(RoleDir.up, 0, 0.1f));
            player.StartMove(playerNode);
        }
        amy.StartMove(node, Procedure02N);
    }

    private void Procedure02N()
    {
        //消失
        amy.gameObject.SetActive(false);
        gameData = DataManager.I.currData;
        NPCLoadData taskNpc = gameData.GetTaskNPCLoadData("k10038");
        taskNpc.areaType = GameAreaType.DX1_T1_H1_L1;
        taskNpc.loadState = LoadState.LoadAndActive;
        Procedure03();
    }

    private void Procedure03()
    {
        #region 之字移动至艾米目标并消失
        #region 内部执行刹车
        Panel_Control.Instance.ResetBicycleBtn(false);
        Panel_Control.Instance.ResetRunBtn(false);
        player.ChangePlayState(PlayState.idle);
        #endregion

        MoveCtrlNode node = new MoveCtrlNode();
        // The target column is 79, and the vertical move is up by 110 - tY + 1; e.g. from tX 75
        // and tY 105 the node holds right 4 then up 6, and from tX 79 only the up step is added.
        int xGap = 79 - player.tX;
        if (xGap < 0)
        {
            xGap = Mathf.Abs(xGap);
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, xGap, 0.1f));
        }
        else if (xGap > 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, xGap, 0.1f));
        }
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 110 - player.tY + 1, 0.1f));
        player.StartMove(node, Procedure04);
        #endregion
    }

    private void Procedure04()
    {
        SetState(Finished);
        MissionParam mp = new MissionParam
        {
            hashId = hashId + 1
        };
        MonoSingleton<MissionManager>.Instance.SendParam(mp);
    }
}
