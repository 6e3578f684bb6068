/*
 * Plays the fight with NPC k10007: a mark, a walk to the player, a dialog and a story battle. On a
 * win the NPC steps back and turns, then two NPCs are set up in Road1_T2_H1_L2 and the mission
 * finishes. Each step starts the next as a completion callback, so only the win path reaches the
 * record changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
//stage:049 遊戲區域:Road1_T2_H1_L1
//達克艾魯之戰
public class Mission_road1_M_1_2 : Mission
{
    NPCBase darkelu;
    PlayerControl player;
    GameData gameData;
    public Mission_road1_M_1_2()
    {
    }
    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_road1_M_1_2");
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea(
            (NPCBase npc) =>
            {
                darkelu = npc;
            }, "k10007", Procedure01);
    }
    void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(darkelu, Procedure02);
    }
    void Procedure02()
    {
        MoveCtrlNode node = new MoveCtrlNode();

        // Walks the whole column gap, then one tile down toward the player's row.
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, player.tX - darkelu.tX, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));

        darkelu.StartMove(node, Procedure03);
    }
    void Procedure03()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure04);
    }
    void Procedure04()
    {
        // The lose callback only logs, so after a loss none of the later steps or record changes
        // run from this class.
        StartStroyBattle(
            Procedure05,
            () => { Debug.Log("lose"); }
        );
    }
    void Procedure05()
    {
        Debug.Log("win");

        Procedure06();
    }
    void Procedure06()
    {
        MoveCtrlNode node = new MoveCtrlNode();

        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        darkelu.StartMove(node, Procedure06N1);
    }
    void Procedure06N1()
    {
        MapManager.Instance.StartCoroutine(Procedure06N2());
    }
    IEnumerator Procedure06N2()
    {
        yield return new WaitForSeconds(0.2f);
        darkelu.SetDirection(RoleDir.right);
        Procedure07();
    }
    void Procedure07()
    {
        NPCLoadData ld;

        //雷姆 在道路1 T2 H1 L2
        ld = DataManager.I.currData.GetTaskNPCLoadData("k14001");
        ld.areaType = GameAreaType.Road1_T2_H1_L2;
        ld.loadState = LoadState.LoadAndActive;


        //海蒂 在道路1 T2 H1 L2
        ld = DataManager.I.currData.GetTaskNPCLoadData("k10016");
        ld.areaType = GameAreaType.Road1_T2_H1_L2;
        ld.loadState = LoadState.LoadAndActive;
        // k10016 alone gets a battle state and the next main mission id; k14001 is only made
        // loadable and active.
        ld.battleState = NPCBattleState.BattleAndSendMissionParam;
        ld.missionId = GetNextMainMissionId(0);

        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }
}
