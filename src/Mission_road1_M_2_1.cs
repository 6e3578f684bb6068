/*
 * Plays a short scene with NPC k16006: a mark over the player, the NPC walks over, a dialog, then
 * the NPC walks off and is hidden. Its record is then removed, and NPC k11081 is placed in
 * Road1_TD_H1_L1 with the next main mission id. Steps chain through completion callbacks.
 */
using UnityEngine;
using DG.Tweening;
//stage:058 遊戲區域:Road1_T2
public class Mission_road1_M_2_1 : Mission
{
    NPCBase leagueChampion;
    PlayerControl player;
    GameData gameData;

    public Mission_road1_M_2_1()
    {
    }
    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_road1_M_2_1");

        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea(
            (NPCBase npc) =>
            {
                leagueChampion = npc;
            }, "k16006", Procedure01);
    }
    void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(player, Procedure02);
    }
    void Procedure02()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 3, 0.1f));

        // The sidestep is always a single tile toward the player's column, whatever the gap.
        // Player tX 15 and NPC tX 12 give one tile right, and an equal column gives none. The
        // zero-length up step ends the node.
        int xGap = player.tX - leagueChampion.tX;
        if (xGap > 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        }
        else if (xGap < 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        }
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 0, 0.1f));

        leagueChampion.StartMove(node, Procedure03);
    }
    void Procedure03()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure04);
    }
    void Procedure04()
    {
        MoveCtrlNode node = new MoveCtrlNode();

        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
        // The exit path is fixed at one down and eight left, with no check against the player's
        // position.
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 8, 0.1f));
        leagueChampion.StartMove(node, Procedure05);
    }
    void Procedure05()
    {
        leagueChampion.gameObject.SetActive(false);

        NPCLoadData ld;

        //海蒂 消失
        ld = DataManager.I.currData.GetTaskNPCLoadData("k16006");
        ld.areaType = GameAreaType.Road1_T2;
        ld.loadState = LoadState.DoNotLoad;


        //克罗迪亚 在道路1 TD H1 L1
        ld = DataManager.I.currData.GetTaskNPCLoadData("k11081");
        ld.areaType = GameAreaType.Road1_TD_H1_L1;
        ld.loadState = LoadState.LoadAndActive;
        ld.missionId = GetNextMainMissionId(0);


        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }
}
