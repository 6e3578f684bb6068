/*
 * Runs a scripted sequence: an opening dialog, a story battle, and on a win a second dialog and a
 * fast travel to another area. The NPC comes from the incoming parameter and is kept in a field
 * for the later steps. Each Procedure step passes the next one as the completion callback of a
 * dialog, battle, mark or travel call, so the steps run strictly in order while player control
 * stays locked.
 */
using UnityEngine;
using Quarenix.EverydayDW;
using DG.Tweening;
//stage:097 遊戲區域:Road2_T2
public class Mission_3_M_2_1 : Mission
{
    NPCBase guanzhu3;
    GameData gameData;

    public Mission_3_M_2_1()
    {
    }
    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_3_M_2_1");
        GameUIControl.Instance.NotAllowControl();

        // The cast needs mp to be a BattleMissionParam; any other MissionParam type throws
        // InvalidCastException here.
        guanzhu3 = ((BattleMissionParam)mp).npc;
        Procedure01();
    }

    void Procedure01()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure02);
    }
    void Procedure02()
    {
        // The lose callback only logs, so the rest of the chain runs only from the win callback.
        StartStroyBattle(
            Procedure03,
            () => { Debug.Log("lose"); }
        );
    }
    void Procedure03()
    {
        Debug.Log("win");
        Procedure04();
    }
    void Procedure04()
    {
        NPCLoadData ld;

        //希凱耶·古詹 不再戰鬥
        ld = guanzhu3.loadData;
        ld.battleState = NPCBattleState.DoNotBattle;

        //林潔 顯示
        ld = DataManager.I.currData.GetTaskNPCLoadData("k10003");
        ld.areaType = GameAreaType.Road2_T1;
        ld.loadState = LoadState.LoadAndActive;
        ld.missionId = GetNextMainMissionId(0);

        MapManager.Instance.AbolishTriggerObj();


        Procedure05_puls();
    }

    void Procedure05_puls()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(guanzhu3, Procedure05);
    }

    void Procedure05()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[1], Procedure06);
    }

    void Procedure06()
    {
        FastTravelPoint ft = new FastTravelPoint();
        ft.mapArea = MapAreaType.TM_Yanshi;
        ft.gameArea = GameAreaType.YS_T4;
        ft.roleDir = RoleDir.right;
        ft.x = 163;
        ft.y = 91;
        // SetState and AllowControl sit in the travel's completion callback, so control stays
        // locked until the travel has ended.
        MapManager.Instance.FastTravel(ft,
            null,
            () =>
            {
                SetState(Finished);
                GameUIControl.Instance.AllowControl();
            });
    }
}
