/*
 * Plays a short scene with NPC k11081: a mark, a 3-tile walk left, a dialog and a 7-tile walk
 * right. It then hides the NPC and rewrites three NPC records before finishing. Steps chain
 * through completion callbacks, so the record changes run only after the exit walk ends.
 */
using UnityEngine;
using DG.Tweening;
//stage:062 遊戲區域:Road1_TD_H1_L1
public class Mission_road1_M_3_1 : Mission
{
    NPCBase mojie;
    GameData gameData;

    public Mission_road1_M_3_1()
    {
    }
    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_road1_M_3_1");
        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea(
            (NPCBase npc) =>
            {
                mojie = npc;
            }, "k11081", Procedure01);
    }

    void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(mojie, Procedure02);
    }
    void Procedure02()
    {
        MoveCtrlNode node = new MoveCtrlNode();

        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 3, 0.1f));
        mojie.StartMove(node, Procedure03);
    }
    void Procedure03()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure04);
    }
    void Procedure04()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 7, 0.1f));
        mojie.StartMove(node, Procedure05);
    }
    void Procedure05()
    {
        mojie.gameObject.SetActive(false);

        // gameData is filled only here, just before the record updates read it.
        gameData = DataManager.I.currData;
        NPCLoadData ld;

        //克罗迪亚 消失
        ld = gameData.GetTaskNPCLoadData("k11081");
        ld.areaType = GameAreaType.Road1_TD_H1_L1;
        ld.loadState = LoadState.DoNotLoad;

        //迪雅克 在 GD T2 DX L2
        ld = gameData.GetTaskNPCLoadData("k16004");
        ld.areaType = GameAreaType.GD_T2_DX_L2;
        ld.loadState = LoadState.LoadAndActive;
        ld.battleState = NPCBattleState.BattleAndSendMissionParam;
        // k16004 gets the computed next main mission id, while k10042 below gets the fixed id
        // 30105; both are set to battle and send mission parameters.
        ld.missionId = GetNextMainMissionId(0);


        //托巴伊 在 GD T2 H3 L1
        ld = gameData.GetTaskNPCLoadData("k10042");
        ld.areaType = GameAreaType.GD_T2_H3_L1;
        ld.loadState = LoadState.LoadAndActive;
        ld.missionId = 30105;
        ld.battleState = NPCBattleState.BattleAndSendMissionParam;

        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }
}
