/*
 * Plays a short k10003 scene: an exclamation mark, a step left, a dialog, then a walk of 4 right
 * and 6 up, after which the NPC is hidden. Its load entry is then set to DoNotLoad in TEST_T3,
 * k10004 is loaded in TEST_F4_A1 with the next main mission, and the mission is marked Finished.
 */
using UnityEngine;
using DG.Tweening;



public class Mission_M_19_1 : Mission
{
    private NPCBase assistant;
    private GameData gameData;

    public Mission_M_19_1()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_M_19_1");
        GameUIControl.Instance.NotAllowControl();
        FindNPCInCurrArea((npc) =>
        {
            assistant = npc;
        }, "k10003", () =>
        {
            Procedure01();
        }, null);
    }

    private void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(assistant, () =>
        {
            Procedure02();
        });
    }

    private void Procedure02()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 0, 0.1f));
        assistant.StartMove(node, () =>
        {
            Procedure03();
        });
    }

    private void Procedure03()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], () =>
        {
            Procedure04();
        });
    }

    private void Procedure04()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 4, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 6, 0.1f));
        assistant.StartMove(node, () =>
        {
            Procedure05();
        });
    }

    private void Procedure05()
    {
        assistant.gameObject.SetActive(false);
        Procedure06();
    }

    private void Procedure06()
    {
        // Load data comes from the live NPC found in HandleParam, so that lookup must have set
        // assistant before this step runs.
        NPCLoadData ld = assistant.loadData;
        ld.areaType = GameAreaType.TEST_T3;
        ld.loadState = LoadState.DoNotLoad;
        GameData gameData = DataManager.I.currData;
        ld = gameData.GetTaskNPCLoadData("k10004");
        ld.areaType = GameAreaType.TEST_F4_A1;
        ld.loadState = LoadState.LoadAndActive;
        ld.missionId = GetNextMainMissionId();
        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }

}
