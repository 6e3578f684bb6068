/*
 * Scripts a scene with the assistant (k10003) and cline (k10008). The player walks a fixed route
 * of up 2, left 4, up 3, whatever tile the player starts on. Dialogs play, then cline and the
 * assistant each walk up 1, right 3, down 6 and are hidden. Procedure10 stops both from loading in
 * YS_T1_H1_L1 and loads NPC k10078 in YS_F2_A1 with a battle that sends the next main mission's
 * param.
 */
using UnityEngine;
public class Mission_2_4_1 : Mission
{
    private NPCBase assistant;
    private NPCBase cline;

    private PlayerControl player;
    private GameData gameData;

    /// <summary>
    /// 是否为跑
    /// </summary>
    private bool isRun = false;

    public Mission_2_4_1()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_2_4_1");
        player = PlayerControl.Instance;

        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea(npc =>
        {
            assistant = npc;
        }, "k10003");

        // Only the k10008 lookup carries Procedure00, so the chain starts once cline has been
        // looked up.
        FindNPCInCurrArea(npc =>
        {
            cline = npc;
        }, "k10008", Procedure00);
    }

    private void Procedure00()
    {
        MapManager.Instance.GetExcalmatoryMark()
        .Play(player, Procedure01);
    }

    private void Procedure01()
    {
        // Saves the run flag and forces walking here; Procedure10 restores it.
        isRun = player.bRun;
        if (isRun) { player.bRun = false; }

        MoveCtrlNode mcNode = new MoveCtrlNode();

        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.up, 2, 0.1f));
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.left, 4, 0.1f));
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.up, 3, 0.1f));
        player.StartMove(mcNode, Procedure02);
    }

    private void Procedure02()
    {
        player.TowardToRole(cline);
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure03);
    }

    private void Procedure03()
    {
        assistant.TowardToRole(cline);
        Procedure04();
    }

    private void Procedure04()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], Procedure05);
    }

    private void Procedure05()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[2], Procedure06);
    }

    private void Procedure06()
    {
        MoveCtrlNode mcNode = new MoveCtrlNode();
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.right, 3, 0.1f));
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.down, 6, 0.1f));
        cline.StartMove(mcNode, Procedure07);
    }

    private void Procedure07()
    {
        // Cline is hidden before the assistant moves; its loadData is still written in
        // Procedure10.
        cline.gameObject.SetActive(false);

        MoveCtrlNode mcNode = new MoveCtrlNode();
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        assistant.StartMove(mcNode, Procedure08);
    }

    private void Procedure08()
    {
        assistant.TowardToRole(player);
        UIDialogMenu.Instance.Open(pickUpDialogIds[3], Procedure09);
    }

    private void Procedure09()
    {
        MoveCtrlNode mcNode = new MoveCtrlNode();
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.right, 3, 0.1f));
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.down, 6, 0.1f));
        assistant.StartMove(mcNode, Procedure10);
    }

    private void Procedure10()
    {
        assistant.gameObject.SetActive(false);

        if (isRun) { player.bRun = true; }

        NPCLoadData npcData = assistant.loadData;
        npcData.areaType = GameAreaType.YS_T1_H1_L1;
        npcData.loadState = LoadState.DoNotLoad;

        // Uses the live NPCs' loadData references taken from the scene, not records looked up by
        // id.
        npcData = cline.loadData;
        npcData.areaType = GameAreaType.YS_T1_H1_L1;
        npcData.loadState = LoadState.DoNotLoad;

        npcData = DataManager.I.currData.GetTaskNPCLoadData("k10078");
        npcData.areaType = GameAreaType.YS_F2_A1;
        npcData.loadState = LoadState.LoadAndActive;
        npcData.battleState = NPCBattleState.BattleAndSendMissionParam;
        npcData.missionId = GetNextMainMissionId();

        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }
}
