/*
 * Continues a scene after a battle. The assistant comes from the incoming BattleMissionParam, and
 * teddy is looked up by id k10040. The steps chain through dialogs, moves and a short coroutine in
 * order. Teddy turns, talks, walks off and is hidden. The assistant steps up to talk, then walks
 * down 5 tiles. Procedure10 places the assistant at (99, 84) facing up, writes that into its load
 * data, points it at the next main mission, marks Finished and returns control.
 */
using System.Collections;
using UnityEngine;
public class Mission_2_2_1 : Mission
{
    private NPCBase assistant;
    private NPCBase teddy;

    private PlayerControl player;
    private GameData gameData;

    public Mission_2_2_1()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_2_2_1");
        player = PlayerControl.Instance;
        // This is a direct cast, so an mp of another param type throws InvalidCastException.
        assistant = ((BattleMissionParam)mp).npc;

        FindNPCInCurrArea(npc =>
        {
            teddy = npc;
        }, "k10040", Procedure01);
        
    }

    private void Procedure01()
    {
        MoveCtrlNode mcNode = new MoveCtrlNode();
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.left, 0, 0.1f));
        assistant.StartMove(mcNode, Procedure02);
    }

    private void Procedure02()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure03);
    }

    private void Procedure03()
    {
        // Procedure03N1 is run as a coroutine on MapManager's instance. Teddy faces right, then
        // down 0.2 seconds later, before the next dialog opens.
        MapManager.Instance.StartCoroutine(Procedure03N1());
    }

    private IEnumerator Procedure03N1()
    {
        teddy.SetDirection(RoleDir.right);

        yield return new WaitForSeconds(0.2f);

        teddy.SetDirection(RoleDir.down);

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
        UIDialogMenu.Instance.Open(pickUpDialogIds[3], Procedure07);
    }

    private void Procedure07()
    {
        MoveCtrlNode mcNode = new MoveCtrlNode();
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.down, 6, 0.1f));
        teddy.StartMove(mcNode, Procedure08);
    }

    private void Procedure08()
    {
        teddy.gameObject.SetActive(false);

        MoveCtrlNode mcNode = new MoveCtrlNode();
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.left, 0, 0.1f));
        assistant.StartMove(mcNode, Procedure08N1);
    }

    private void Procedure08N1()
    {
        assistant.TowardToRole(player);
        player.TowardToRole(assistant);

        UIDialogMenu.Instance.Open(pickUpDialogIds[4], Procedure09);
    }

    private void Procedure09()
    {
        MoveCtrlNode mcNode = new MoveCtrlNode();
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.down, 5, 0.1f));
        assistant.StartMove(mcNode, Procedure10);
    }

    private void Procedure10()
    {
        int x = 99; int y = 84;

        assistant.SetRolePoint(x, y);
        assistant.SetDirection(RoleDir.up);

        // The load data gets the same tile and facing as the live NPC, with usePositionSettings
        // on, so both agree.
        NPCLoadData npcData = assistant.loadData;
        npcData.x = x;
        npcData.y = y;
        npcData.dir = RoleDir.up;
        npcData.areaType = GameAreaType.YS_T1;
        npcData.usePositionSettings = true;
        npcData.missionId = GetNextMainMissionId();

        SetState(Finished);

        GameUIControl.Instance.AllowControl();
        Debug.Log("任務結束");
    }
}
