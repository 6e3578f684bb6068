/*
 * Scripts a rival encounter with NPC k10004. The two face each other, a mark plays over the rival,
 * and a dialog leads into a story battle. On a win, the rival walks around the player, shows
 * another mark, steps right 2, talks and walks 7 tiles left before being hidden. Procedure07 stops
 * the rival's load in YS_T2 and loads NPC k10029 in Road1_T2 with the next main mission. A loss
 * only logs.
 */
using UnityEngine;
public class Mission_2_7_1 : Mission
{
    private NPCBase rival;

    private PlayerControl player;
    private GameData gameData;

    public Mission_2_7_1()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_2_7_1");
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea(npc =>
        {
            rival = npc;
        }, "k10004", Procedure01);
    }

    private void Procedure01()
    {
        rival.TowardToRole(player);
        player.TowardToRole(rival);        
        Procedure02();
    }

    private void Procedure02()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(rival, Procedure03);
    }

    private void Procedure03()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure04);
    }

    private void Procedure04()
    {
        StartStroyBattle(Procedure05,
        () => {
            Debug.Log("lose");
        });
    }

    private void Procedure05()
    {
        Debug.Log("win");   
        Procedure05N1();
    }

    private void Procedure05N1()
    {
        MoveCtrlNode mcNode = new MoveCtrlNode();

        // The rival's route depends on the sign of xGap. If it is positive, the route is left 2.
        // If it is 0, the route is left 1, down 1, left 2. If it is negative, the route is down 1,
        // left 2, up 1, left 2. Example: player tX 30 and rival tX 32 give xGap -2, which picks
        // the last route.
        int xGap = player.tX - rival.tX;
        if (xGap > 0)
        {
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.left, 2, 0.1f));
        }
        else if(xGap == 0)
        {
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.left, 2, 0.1f));
        }
        else
        {
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.left, 2, 0.1f));
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
            mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.left, 2, 0.1f));
        }
        
        rival.StartMove(mcNode, Procedure05N2);
    }

    private void Procedure05N2()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(rival, Procedure05N3);
    }

    private void Procedure05N3()
    {
        MoveCtrlNode mcNode = new MoveCtrlNode();
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.right, 2, 0.1f));

        rival.StartMove(mcNode, Procedure05N4);
    }

    private void Procedure05N4()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], Procedure06);
    }

    private void Procedure06()
    {
        MoveCtrlNode mcNode = new MoveCtrlNode();
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.left, 7, 0.1f));
        rival.StartMove(mcNode, Procedure07);
    }

    private void Procedure07()
    {
        rival.gameObject.SetActive(false);

        // Battle is turned off along with loading, so the rival record no longer triggers this
        // battle.
        NPCLoadData npcData = rival.loadData;
        npcData.areaType = GameAreaType.YS_T2;
        npcData.loadState = LoadState.DoNotLoad;
        npcData.battleState = NPCBattleState.DoNotBattle;

        npcData = DataManager.I.currData.GetTaskNPCLoadData("k10029");
        npcData.areaType = GameAreaType.Road1_T2;
        npcData.loadState = LoadState.LoadAndActive;
        npcData.missionId = GetNextMainMissionId();

        SetState(Finished);

        GameUIControl.Instance.AllowControl();
    }
}
