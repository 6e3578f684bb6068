/*
 * Runs a side mission gated on tsLayerData.maxLayer. An UnLocked visit plays the pickup dialog,
 * sets PickUped and re-enables input. A PickUped visit compares maxLayer against 5 and either
 * completes the mission or plays the undone dialog, whose close re-enables input.
 */
using UnityEngine;
using DG.Tweening;

public class Mission_5_S_2_1 : Mission
{
    private GameData gameData;

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_5_S_2_1");
        GameUIControl.Instance.NotAllowControl();
        if (state == UnLocked)
        {
            //讲话
            MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogId, Procedure01);
        }
        else if (state == PickUped)
        {
            Procedure02();
        }
        base.HandleParam(mp);
    }

    private void Procedure01()
    {
        SetState(PickUped);
        GameUIControl.Instance.AllowControl();
    }

    private void Procedure02()
    {

        Debug.Log("inLayer=" + DataManager.I.currData.tsLayerData.maxLayer);
        #region 检查永恒楼层是否符合
        // The threshold is inclusive: maxLayer 5 completes, while 4 does not.
        if (DataManager.I.currData.tsLayerData.maxLayer >= 5)
        {
            Debug.Log("finish");
            //讲话
            Procedure03();
        }
        else
        {
            Debug.Log("sss");
            //讲话
            MonoSingleton<UIDialogMenu>.Instance.Open(undoneDialogId, () => { GameUIControl.Instance.AllowControl(); });

        }
        #endregion
    }

    private void Procedure03()
    {
        // The success dialog has no callback, so the steps below run right away rather than after
        // it closes.
        MonoSingleton<UIDialogMenu>.Instance.Open(successDialogId, null);
        if (immediately)
            SetState(Awarded);
        gameData = DataManager.I.currData;
        NPCLoadData taskNpc = gameData.GetTaskNPCLoadData("k10060");
        taskNpc.areaType = GameAreaType.Gang_T2_H5_L1;
        taskNpc.loadState = LoadState.LoadAndActive;
        taskNpc.battleState = NPCBattleState.DoNotBattle;
        GameUIControl.Instance.AllowControl();
    }
}
