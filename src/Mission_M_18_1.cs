/*
 * Plays a k10013 cutscene in which that NPC leads the player and a tree-cutting animation removes
 * a map object. The NPC then steps aside. The chain runs through moves, dialogs and a coroutine
 * hosted on MapManager. The player's run flag is saved before the joint walk and restored in
 * Procedure08. The last step moves k10003 to a fixed tile in TEST_T3 with the next main mission
 * and marks the mission Finished.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;


public class Mission_M_18_1 : Mission
{
    private NPCBase guanzhu1;
    private PlayerControl player;
    private GameData gameData;
    /// <summary>
    /// Run state saved in Procedure04, so walking can be forced during the joint move and undone in
    /// Procedure08.
    /// </summary>
    private bool isRun;

    public Mission_M_18_1()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_M_18_1");
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();
        FindNPCInCurrArea((npc) =>
        {
            guanzhu1 = npc;
        }, "k10013", () =>
        {
            Procedure01();
        }, null);
    }

    private void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(player, () =>
        {
            Procedure02();
        });
    }

    private void Procedure02()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 2, 0.1f));
        guanzhu1.StartMove(node, () =>
        {
            Procedure02N1();
        });
    }

    private void Procedure02N1()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        player.StartMove(node, () =>
        {
            Procedure02N2();
        });
    }

    private void Procedure02N2()
    {
        player.SetDirection(RoleDir.left);
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 0, 0.1f));
        guanzhu1.StartMove(node, () =>
        {
            Procedure03();
        });
    }

    private void Procedure03()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], () =>
        {
            Procedure04();
        });
    }

    private void Procedure04()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 6, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 3, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 0, 0.1f));
        // The NPC's walk has no callback. The chain continues from the player's walk, which starts
        // right after, so both move at the same time.
        guanzhu1.StartMove(node);
        isRun = player.bRun;
        if (isRun)
        {
            player.bRun = false;
        }
        node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 6, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 2, 0.1f));
        player.StartMove(node, () =>
        {
            Procedure05();
        });
    }

    private void Procedure05()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], () =>
        {
            Procedure06();
        });
    }

    private void Procedure06()
    {
        guanzhu1.SetDirection(RoleDir.up);
        // The cut animation runs, and the scene continues to Procedure07, only when an object is
        // found at tile 226,86.
        var mc = MapManager.Instance.GetMutObjCtrlInPoint(226, 86);
        if (mc != null)
        {
            MutableObjBase mo = mc.fixedData;
            GameUIControl.Instance.NotAllowControl();
            GameUIControl.Instance.PlayMutAnim(MutAnimType.CutIt, () =>
            {
                ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.SpecialCutTree);
                mc.PlayAnim(() =>
                {
                    // The object is disabled and destroyed after its own animation, then input is
                    // restored before Procedure07 carries on.
                    mc.Disable();
                    MapManager.Instance.DestroyMutObj(mo);
                    GameUIControl.Instance.AllowControl();
                    Procedure07();
                });
            });
        }

    }

    private void Procedure07()
    {
        // StartCoroutine is a MonoBehaviour method, so the 0.2 s wait runs on MapManager.Instance.
        // It stops if that object's GameObject is deactivated or destroyed.
        MapManager.Instance.StartCoroutine(Procedure07Plus1());
    }

    private IEnumerator Procedure07Plus1()
    {
        yield return new WaitForSeconds(0.2f);
        guanzhu1.SetDirection(RoleDir.left);
        UIDialogMenu.Instance.Open(pickUpDialogIds[2], () =>
        {
            Procedure07Plus2();
        });
    }

    private void Procedure07Plus2()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 0, 0.1f));
        guanzhu1.StartMove(node, () =>
        {
            Procedure08();
        });
    }

    private void Procedure08()
    {
        // Run is turned back on only if it was on when Procedure04 saved it.
        if (isRun)
        {
            player.bRun = true;
        }
        NPCLoadData ld = DataManager.I.currData.GetTaskNPCLoadData("k10003");
        ld.areaType = GameAreaType.TEST_T3;
        ld.loadState = LoadState.LoadAndActive;
        // k10003 is saved at tile 81,125 facing up in TEST_T3, with the next main mission.
        ld.x = 81;
        ld.y = 125;
        ld.dir = RoleDir.up;
        ld.usePositionSettings = true;
        ld.missionId = GetNextMainMissionId();
        SetState(Finished);
        GameUIControl.Instance.AllowControl();

    }

}
