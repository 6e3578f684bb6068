/*
 * Walks the player up beside the assistant (k10003) and plays a dialog. The assistant then walks
 * off and is hidden. Save data is updated so k10003 and NPC k10008 load in YS_T1_H2_L1, with
 * k10008 carrying the next main mission. The run flag is saved before the scripted walk and
 * restored in Procedure06. Control is locked from HandleParam until Procedure06.
 */
using UnityEngine;

public class Mission_2_3_1 : Mission
{
    private NPCBase assistant;

    private PlayerControl player;
    private GameData gameData;

    /// <summary>
    /// 是否为跑
    /// </summary>
    private bool isRun = false;

    public Mission_2_3_1()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_2_3_1");
        player = PlayerControl.Instance;

        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea(npc =>
        {
            assistant = npc;
        }, "k10003", Procedure01);
    }

    private void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark()
        .Play(player, Procedure02);
    }

    private void Procedure02()
    {
        isRun = player.bRun;
        if (isRun) { player.bRun = false; }

        MoveCtrlNode mcNode = new MoveCtrlNode();

        // 1.横坐标
        int xGap = (assistant.tX - player.tX) - 1;
        // xGap stops one tile short of the assistant's column. Example: player (10, 5) and
        // assistant (14, 8) give xGap 3 and yGap 3, so the route is right 3, up 3, then a
        // zero-length right step.
        int yGap = assistant.tY - player.tY;

        // When the assistant's tY is less than the player's, the gaps are ignored and a fixed
        // route is used: right 1, down 1, right 1.
        if (yGap < 0)
        {
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        }
        else
        {
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.right, xGap, 0.1f));
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.up, yGap, 0.1f));
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.right, 0, 0.1f));
        }

        player.StartMove(mcNode, Procedure03);
    }

    private void Procedure03()
    {
        assistant.TowardToRole(player);
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure04);
    }

    private void Procedure04()
    {
        MoveCtrlNode mcNode = new MoveCtrlNode();
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.up, 3, 0.1f));
        assistant.StartMove(mcNode, Procedure05);
    }

    private void Procedure05()
    {
        assistant.gameObject.SetActive(false);
        
        Procedure06();
    }

    private void Procedure06()
    {
        if (isRun) { player.bRun = true; }

        // The live assistant's load data is first set not to load in YS_T1, with position settings
        // off. The k10003 record is then set to load in YS_T1_H2_L1.
        NPCLoadData npcData = assistant.loadData;
        npcData.areaType = GameAreaType.YS_T1;
        npcData.usePositionSettings = false;
        npcData.loadState = LoadState.DoNotLoad;

        npcData = DataManager.I.currData.GetTaskNPCLoadData("k10003");
        npcData.areaType = GameAreaType.YS_T1_H2_L1;
        npcData.loadState = LoadState.LoadAndActive;

        npcData = DataManager.I.currData.GetTaskNPCLoadData("k10008");
        npcData.areaType = GameAreaType.YS_T1_H2_L1;
        npcData.loadState = LoadState.LoadAndActive;
        npcData.missionId = GetNextMainMissionId();

        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }
}
