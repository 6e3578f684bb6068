/*
 * Plays a three-dialog scene with a mark over the player while NPCs k10029 and k14001 are present.
 * It then walks both away, hides them and marks both records DoNotLoad in Road1_T2 before
 * finishing. The finder for k14001 has no completion callback; the finder for k10029 starts the
 * chain.
 */
using UnityEngine;
using DG.Tweening;
//stage:054 遊戲區域:Road1_T2
public class Mission_road1_M_1_4 : Mission
{
    NPCBase caesar;
    NPCBase monster_Reim;
    PlayerControl player;
    GameData gameData;


    public Mission_road1_M_1_4()
    {
    }
    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_road1_M_1_4");

        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea(
            (NPCBase npc) =>
            {
                monster_Reim = npc;
            }, "k14001");
        FindNPCInCurrArea(
            (NPCBase npc) =>
            {
                caesar = npc;
            }, "k10029", Procedure01);
    }
    void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(player, Procedure02);
    }
    void Procedure02()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure03);
    }
    void Procedure03()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[1], Procedure04);
    }
    void Procedure04()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[2], Procedure05);
    }
    void Procedure05()
    {
        MoveCtrlNode node;

        node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 6, 0.1f));
        // Both walks are started together, but only monster_Reim's 7-tile walk carries a
        // continuation, so the chain waits on that one.
        caesar.StartMove(node);


        node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 7, 0.1f));
        monster_Reim.StartMove(node, Procedure06);
    }
    void Procedure06()
    {
        // Both objects are hidden here once the 7-tile walk reports completion; caesar's walk has
        // no callback of its own.
        caesar.gameObject.SetActive(false);
        monster_Reim.gameObject.SetActive(false);



        NPCLoadData ld;

        //卡萨 消失
        ld = DataManager.I.currData.GetTaskNPCLoadData("k10029");
        ld.areaType = GameAreaType.Road1_T2;
        ld.loadState = LoadState.DoNotLoad;

        //雷姆 消失
        ld = DataManager.I.currData.GetTaskNPCLoadData("k14001");
        ld.areaType = GameAreaType.Road1_T2;
        ld.loadState = LoadState.DoNotLoad;


        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }
}
