/*
 * Scripts a cutscene. The player is walked to the assistant, dialogs play among the assistant,
 * darkelu and martha, a story battle is fought, and the NPCs walk off. At the end the save's NPC
 * load data is rewritten for the next main mission. Each ProcedureNN starts a dialog, a move or a
 * mark and passes the next step as its callback, so the steps run strictly in order. HandleParam
 * fills the four NPC fields, and later steps read them.
 */
using DG.Tweening;
using UnityEngine;

public class Mission_2_1_2 : Mission
{
    private NPCBase assistant;
    private NPCBase darkelu;
    private NPCBase martha;
    private NPCBase teddy;

    private PlayerControl player;
    private GameData gameData;

    /// <summary>
    /// 是否为跑
    /// </summary>
    private bool isRun = false;

    public Mission_2_1_2()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_2_1_2");
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea(npc =>
        {
            teddy = npc;
        }, "k10040");

        FindNPCInCurrArea(npc =>
        {
            darkelu = npc;
        }, "k10007");

        FindNPCInCurrArea(npc =>
        {
            martha = npc;
        }, "k10006");

        // Only this last lookup passes Procedure01, so the chain starts after the assistant
        // lookup.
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
        // Saves the run flag and forces walking for the scripted moves; Procedure12 restores it.
        isRun = player.bRun;
        if (isRun) { player.bRun = false; }

        MoveCtrlNode mcNode = new MoveCtrlNode();

        // Both gaps are measured to tile (121, 68). Example: a player at (118, 65) gets xGap 3 and
        // yGap 3, and the route is right 3, then up 3.
        int yGap = 68 - player.tY;
        int xGap = 121 - player.tX;

        if (xGap > 0)
        {
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.right, xGap, 0.1f));
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.up, yGap, 0.1f));
        }
        else if (xGap == 0)
        {
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.up, yGap, 0.1f));
        }
        else
        {
            // When the player's tX is past 121, yGap is not used. The route is an optional down 1
            // (only when yGap is 0), then left by the whole gap, then up 1. Example: a player at
            // (123, 68) gets down 1, left 2, up 1.
            xGap = Mathf.Abs(xGap);
            if (yGap == 0)
            {
                mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
            }
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.left, xGap, 0.1f));
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        }

        player.StartMove(mcNode, Procedure03);
    }

    private void Procedure03()
    {
        // Player and assistant face each other before the first dialog.
        player.TowardToRole(assistant);
        assistant.TowardToRole(player);

        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure04);
    }

    private void Procedure04()
    {
        MoveCtrlNode mcNode = new MoveCtrlNode();
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.up, 2, 0.1f));
        player.StartMove(mcNode, Procedure05);
    }

    private void Procedure05()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], Procedure05N1);
    }

    private void Procedure05N1()
    {
        martha.TowardToRole(darkelu);
        Procedure06();
    }

    private void Procedure06()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[2], Procedure07);
    }

    private void Procedure07()
    {
        MoveCtrlNode mcNode = new MoveCtrlNode();
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.up, 2, 0.1f));
        assistant.StartMove(mcNode, Procedure08);
    }

    private void Procedure08()
    {
        martha.TowardToRole(assistant);
        UIDialogMenu.Instance.Open(pickUpDialogIds[3], Procedure09);
    }

    private void Procedure09()
    {
        // Only the win callback continues the chain; the loss callback just logs.
        StartStroyBattle(Procedure10,
        () => {
            Debug.Log("lose");
        });
    }

    private void Procedure10()
    {
        Debug.Log("win");

        // Darkelu and martha start moving together. Only martha's callback, Procedure10N2,
        // continues the chain, so it does not wait for darkelu.
        MoveCtrlNode mcNode = new MoveCtrlNode();
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.down, 6, 0.1f));
        darkelu.StartMove(mcNode, Procedure10N);

        mcNode = new MoveCtrlNode();
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.left, 2, 0.1f));
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.down, 7, 0.1f));
        martha.StartMove(mcNode, Procedure10N2);
    }

    private void Procedure10N()
    {
        darkelu.gameObject.SetActive(false);
    }

    private void Procedure10N2()
    {
        martha.gameObject.SetActive(false);
        Procedure11();
    }

    private void Procedure11()
    {
        // Teddy is placed at (120, 64) first, so the walk of up 7 and right 1 starts from a known
        // tile.
        teddy.SetRolePoint(120, 64);

        MoveCtrlNode mcNode = new MoveCtrlNode();
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.up, 7, 0.1f));
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        teddy.StartMove(mcNode, Procedure11N);
    }

    private void Procedure11N()
    {
        teddy.TowardToRole(player);
        UIDialogMenu.Instance.Open(pickUpDialogIds[4], Procedure12);
    }

    private void Procedure12()
    {
        if (isRun) { player.bRun = true; }

        // Darkelu (k10007) and martha (k10006) are set not to load in YS_T1. The assistant
        // (k10003) stays loaded there with BattleAndSendMissionParam, pointing at the next main
        // mission.
        NPCLoadData npcData = DataManager.I.currData.GetTaskNPCLoadData("k10007");
        npcData.areaType = GameAreaType.YS_T1;
        npcData.loadState = LoadState.DoNotLoad;

        npcData = DataManager.I.currData.GetTaskNPCLoadData("k10006");
        npcData.areaType = GameAreaType.YS_T1;
        npcData.loadState = LoadState.DoNotLoad;

        npcData = DataManager.I.currData.GetTaskNPCLoadData("k10003");
        npcData.areaType = GameAreaType.YS_T1;
        npcData.loadState = LoadState.LoadAndActive;
        npcData.battleState = NPCBattleState.BattleAndSendMissionParam;
        npcData.missionId = GetNextMainMissionId();

        SetState(Finished);

        assistant.TowardToRole(player);
        // Ends the scene on the assistant's own dialog after the mission is marked Finished.
        UIDialogMenu.Instance.Open(assistant);
    }
}
