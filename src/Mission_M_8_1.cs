/*
 * Handles the mission reached through a battle with xiaoyu. The NPC comes from the
 * BattleMissionParam rather than an area lookup. An exclamation mark and one dialog play. Then
 * xiaoyu's battle is turned off, and the assistant ("k10003") is placed at tile (105,77) in
 * TEST_T2 facing right, carrying the next main mission.
 */
using UnityEngine;

public class Mission_M_8_1 : Mission
{
    private NPCBase xiaoyu;
    private PlayerControl player;
    private GameData gameData;

    public Mission_M_8_1()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_M_8_1");
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();
 
        // The as-cast expects mp to be a BattleMissionParam. The npc it carries is the role this
        // scene animates.
        xiaoyu = (mp as BattleMissionParam).npc;
        Procedure01N();
      
    }

    private void Procedure01N()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(xiaoyu, Procedure01);
    }

    private void Procedure01()
    {

        xiaoyu.TowardToRole(player);
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure02);

    }

    private void Procedure02()
    {
        NPCLoadData nld;
        nld = DataManager.I.currData.GetTaskNPCLoadData("k10001");
        nld.battleState = NPCBattleState.DoNotBattle;

        nld = DataManager.I.currData.GetTaskNPCLoadData("k10003");
        nld.areaType = GameAreaType.TEST_T2;
        nld.battleState = NPCBattleState.DoNotBattle;
        nld.x =105;
        nld.y = 77;
        nld.dir = RoleDir.right;
        // usePositionSettings is set together with x, y and dir, so the NPC loads at the fixed
        // tile (105,77) facing right.
        nld.usePositionSettings = true;
        nld.loadState = LoadState.LoadAndActive;
        nld.missionId = GetNextMainMissionId(0);
        SetState(MissionState.Finish);
        GameUIControl.Instance.AllowControl();
    }
}
