/*
 * Runs a dialog and a story battle with the NPC carried in the incoming BattleMissionParam. On a
 * win it clears that NPC's battle state, places k10003 at a fixed position in Huo_T2, activates
 * k10008 for the next main mission and removes the map's trigger object.
 */
using UnityEngine;

public class Mission_4_M_5_1 : Mission {
    NPCBase guanzhu4;
    GameData gameData;

    public Mission_4_M_5_1() {
    }

    public override void HandleParam(MissionParam mp) {
        Debug.Log("Mission_4_M_5_1");

        GameUIControl.Instance.NotAllowControl();

        // The cast throws InvalidCastException if mp is any other MissionParam type.
        guanzhu4 = ((BattleMissionParam)mp).npc;

        Procedure01();
    }

    void Procedure01() {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure02);
    }

    void Procedure02() {
        StartStroyBattle(Procedure03, () => {
            Debug.Log("lose");
        }, true);
    }

    void Procedure03() {
        Debug.Log("win");
        Procedure04();
    }

    void Procedure04() {
        #region NPC 关主4
        NPCLoadData npc_ld = guanzhu4.loadData;
        npc_ld.battleState = NPCBattleState.DoNotBattle;
        #endregion

        #region NPC 阿宝
        NPCLoadData task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10003);
        task_npc_ld.areaType = GameAreaType.Huo_T2;
        task_npc_ld.x = 113;
        task_npc_ld.y = 87;
        // The fixed tile 113, 87 applies because usePositionSettings is on; Mission_5_M_1_1 turns
        // it off again.
        task_npc_ld.usePositionSettings = true;
        task_npc_ld.loadState = LoadState.LoadAndActive;

        #endregion

        task_npc_ld = DataManager.I.currData.GetTaskNPCLoadData(NPCIdName.k10008);
        task_npc_ld.areaType = GameAreaType.Huo_T2;
        task_npc_ld.loadState = LoadState.LoadAndActive;
        task_npc_ld.missionId = GetNextMainMissionId();

        SetState(Finished);

        GameUIControl.Instance.AllowControl();

        MapManager.Instance.AbolishTriggerObj();
    }
}
