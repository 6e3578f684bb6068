/*
 * Plays a battle with NPC k10016 in Road1_T2_H1_L2, then walks k10016 and k14001 off along
 * matching routes. It rewrites many NPC records so both areas are cleared and three NPCs appear in
 * Road1_T2. The finder for k14001 starts nothing; the finder for k10016 starts the chain, whose
 * steps each pass the next as a completion callback. The route chosen for k10016 is stored in
 * right_pos so the second walk-off can repeat it.
 */
using UnityEngine;
using DG.Tweening;
//stage:050 遊戲區域:Road1_T2_H1_L2
public class Mission_road1_M_1_3 : Mission
{
    NPCBase monster_Reim;
    NPCBase hetty;
    PlayerControl player;
    GameData gameData;
    /// <summary>
    /// Set in Procedure05 and read in Procedure07; true means the down-then-right route was taken.
    /// </summary>
    bool right_pos;
    public Mission_road1_M_1_3()
    {
    }
    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_road1_M_1_3");
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();

        // No completion callback here, so monster_Reim must already be set by the time
        // Procedure05N moves it.
        FindNPCInCurrArea(
            (NPCBase npc) =>
            {
                monster_Reim = npc;
            }, "k14001");

        FindNPCInCurrArea(
            (NPCBase npc) =>
            {
                hetty = npc;
            }, "k10016", Procedure01);
    }
    void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(hetty, Procedure02);
    }
    void Procedure02()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure03);
    }
    void Procedure03()
    {
        StartStroyBattle(
            Procedure04,
            () => { Debug.Log("lose"); }
        );
    }
    void Procedure04()
    {
        Debug.Log("win");
        Procedure05();
    }
    void Procedure05()
    {
        MoveCtrlNode node = new MoveCtrlNode();

        // The route depends on whether hetty's row is above the player's: hetty tY 12 and player
        // tY 10 give 2, which picks the right-1, down-3, right-8 route. Both routes move 9 tiles
        // right and 3 down in total.
        if (hetty.tY - player.tY > 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 3, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 8, 0.1f));
            right_pos = false;
        }
        else
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 3, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 9, 0.1f));
            right_pos = true;
        }

        Debug.Log("right_pos1=" + right_pos);
        hetty.StartMove(node, Procedure05N);
    }
    void Procedure05N()
    {
        hetty.gameObject.SetActive(false);

        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        monster_Reim.StartMove(node, Procedure06);
    }

    void Procedure06()
    {
        monster_Reim.TowardToRole(player);
        player.TowardToRole(monster_Reim);
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[1], Procedure07);
    }
    void Procedure07()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        Debug.Log("right_pos2=" + right_pos);
        // Repeats the route stored for hetty, so k14001 follows the same tiles.
        if (right_pos)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 3, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 9, 0.1f));
        }
        else
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 3, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 8, 0.1f));
        }

        monster_Reim.StartMove(node, Procedure08);
    }
    void Procedure08()
    {
        monster_Reim.gameObject.SetActive(false);

        NPCLoadData ld;
        // GetNPCLoadData results are used without a null test, so these records must exist in the
        // given areas.
        ld = DataManager.I.currData.GetNPCLoadData("k10070", GameAreaType.Road1_T2_H1_L2);
        ld.areaType = GameAreaType.Road1_T2_H1_L2;
        ld.loadState = LoadState.DoNotLoad;

        ld = DataManager.I.currData.GetNPCLoadData("k10058", GameAreaType.Road1_T2_H1_L2);
        ld.areaType = GameAreaType.Road1_T2_H1_L2;
        ld.loadState = LoadState.DoNotLoad;

        NPCBase bote = null;
        NPCBase youbei = null;

        FindNPCInCurrArea(
            (NPCBase npc) =>
            {
                bote = npc;
            }, "k10070");
        FindNPCInCurrArea(
            (NPCBase npc) =>
            {
                youbei = npc;
            }, "k10058");
        // These lines rely on the two finder callbacks above having already run, since no
        // completion callback is waited on.
        bote.gameObject.SetActive(false);
        youbei.gameObject.SetActive(false);

        ld = DataManager.I.currData.GetNPCLoadData("k10039", GameAreaType.Road1_T2_H1_L1);
        ld.areaType = GameAreaType.Road1_T2_H1_L1;
        ld.loadState = LoadState.DoNotLoad;

        ld = DataManager.I.currData.GetNPCLoadData("k10044", GameAreaType.Road1_T2_H1_L1);
        ld.areaType = GameAreaType.Road1_T2_H1_L1;
        ld.loadState = LoadState.DoNotLoad;

        ld = DataManager.I.currData.GetTaskNPCLoadData("k10016");
        ld.areaType = GameAreaType.Road1_T2_H1_L2;
        ld.loadState = LoadState.DoNotLoad;

        // k14001 is set to DoNotLoad here and written again below as LoadAndActive in Road1_T2;
        // when both calls return the same record, the later write is what remains.
        ld = DataManager.I.currData.GetTaskNPCLoadData("k14001");
        ld.areaType = GameAreaType.Road1_T2_H1_L2;
        ld.loadState = LoadState.DoNotLoad;

        ld = DataManager.I.currData.GetTaskNPCLoadData("k10007");
        ld.areaType = GameAreaType.Road1_T2_H1_L1;
        ld.loadState = LoadState.DoNotLoad;

        //卡萨 在道路1 T2
        ld = DataManager.I.currData.GetTaskNPCLoadData("k10029");
        ld.areaType = GameAreaType.Road1_T2;
        ld.x = 165;
        ld.y = 112;
        ld.dir = RoleDir.up;
        // Fixed tile (165, 112) and an up facing are written together with usePositionSettings on
        // this record only.
        ld.usePositionSettings = true;
        ld.loadState = LoadState.LoadAndActive;

        //雷姆 在道路1 T2
        ld = DataManager.I.currData.GetTaskNPCLoadData("k14001");
        ld.areaType = GameAreaType.Road1_T2;
        ld.loadState = LoadState.LoadAndActive;

        //海蒂 在道路1 T2
        ld = DataManager.I.currData.GetTaskNPCLoadData("k16006");
        ld.areaType = GameAreaType.Road1_T2;
        ld.loadState = LoadState.LoadAndActive;

        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }
}
