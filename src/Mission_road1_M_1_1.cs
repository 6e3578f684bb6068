/*
 * Plays the meeting with NPC k10029: a mark, a walk to the player's column, a dialog and a step
 * back. It then places NPC k10007 in Road1_T2_H1_L1 with the next main mission id and finishes.
 * The NPC is held in a field set by the finder, and each step passes the next as a completion
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
//stage:045 遊戲區域:Road1_T2
//與凱撒相遇
public class Mission_road1_M_1_1 : Mission
{
    NPCBase caesar;
    PlayerControl player;
    GameData gameData;


    public Mission_road1_M_1_1()
    {
    }
    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_road1_M_1_1");
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea(
            (NPCBase npc) =>
            {
                caesar = npc;
            }, "k10029", Procedure01);
    }
    void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(caesar, Procedure02);
    }
    void Procedure02()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        // Walks the full column gap with no offset, then a zero-length down step; player tX 20 and
        // caesar tX 14 give 6 tiles right.
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, player.tX - caesar.tX, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 0, 0.1f));
        caesar.StartMove(node, Procedure03);
    }
    void Procedure03()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure04);
    }
    void Procedure04()
    {
        MoveCtrlNode node = new MoveCtrlNode();

        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        caesar.StartMove(node, Procedure04N1);
    }
    void Procedure04N1()
    {
        // StartCoroutine is a MonoBehaviour method, so MapManager's instance hosts the 0.2 second
        // wait; Procedure05 runs only after it.
        MapManager.Instance.StartCoroutine(Procedure04N2());
    }
    IEnumerator Procedure04N2()
    {
        yield return new WaitForSeconds(0.2f);
        caesar.SetDirection(RoleDir.right);
        Procedure05();
    }
    void Procedure05()
    {
        NPCLoadData ld;

        //達克艾魯 在道路1 T2 H1 L1
        ld = DataManager.I.currData.GetTaskNPCLoadData("k10007");
        ld.areaType = GameAreaType.Road1_T2_H1_L1;
        ld.loadState = LoadState.LoadAndActive;
        ld.missionId = GetNextMainMissionId(0);


        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }
}
