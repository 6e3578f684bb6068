/*
 * Plays a dialog with guanzhu2 (k10078), then a story battle; only a win continues, and a loss
 * only logs. Procedure04 calls LightMaskCtrl's ToMax and keeps guanzhu2 loaded in YS_T1_H1_L1 with
 * battle off. It loads NPC k10004 in YS_T2 with a battle that sends the next main mission's param,
 * marks Finished and returns control.
 */
using UnityEngine;
public class Mission_2_6_1 : Mission
{
    private NPCBase guanzhu2;

    private GameData gameData;

    public Mission_2_6_1()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_2_6_1");

        GameUIControl.Instance.NotAllowControl();
        FindNPCInCurrArea(npc =>
        {
            guanzhu2 = npc;
        }, "k10078", Procedure01);
    }

    private void Procedure01()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure02);
    }

    private void Procedure02()
    {
        StartStroyBattle(Procedure03,
        () => {
            Debug.Log("lose");
        });
    }

    private void Procedure03()
    {
        Debug.Log("win");                   
        Procedure04();
    }

    private void Procedure04()
    {
        LightMaskCtrl.Instance.ToMax();

        NPCLoadData npcData = guanzhu2.loadData;
        npcData.areaType = GameAreaType.YS_T1_H1_L1;
        npcData.loadState = LoadState.LoadAndActive;
        npcData.battleState = NPCBattleState.DoNotBattle;

        npcData = DataManager.I.currData.GetTaskNPCLoadData("k10004");
        npcData.areaType = GameAreaType.YS_T2;
        npcData.loadState = LoadState.LoadAndActive;
        npcData.battleState = NPCBattleState.BattleAndSendMissionParam;
        npcData.missionId = GetNextMainMissionId();

        SetState(Finished);

        GameUIControl.Instance.AllowControl();
    }
}
