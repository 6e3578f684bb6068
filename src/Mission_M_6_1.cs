/*
 * Runs one of two scenes, chosen by the saved step and the current area. At step 0, xiaoyu
 * ("k10001") walks up to the player, a dialog and the save tutorial panel are shown, and the step
 * is advanced. The mission stays unfinished at that point. At a later step, and only in area
 * TEST_T2, the player walks to the assistant ("k10003"). Dialogs follow, the assistant leaves and
 * the mission finishes. isRun carries the player's run flag across the scene so it can be switched
 * off for the scripted walks and restored at the end.
 */
using UnityEngine;
using System.Collections;

public class Mission_M_6_1 : Mission
{
    private NPCBase xiaoyu;
    private NPCBase assistant;
    private PlayerControl player;
    private bool isRun;

    public Mission_M_6_1()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        int step = GetCurentStep();
        Debug.Log("st=" + step);
        // A positive step outside TEST_T2 does not start the assistant scene. Like a negative
        // step, it falls through to the else branch, which only clears storying.
        if (step > 0 && TransferManager.Instance.currGameArea == GameAreaType.TEST_T2)
        {
            player = PlayerControl.Instance;
            GameUIControl.Instance.NotAllowControl();

            FindNPCInCurrArea((NPCBase npc) =>
            {
                assistant = npc;
            }, "k10003", Procedure01);
        }
        else if (step == 0)
        {

            player = PlayerControl.Instance;
            GameUIControl.Instance.NotAllowControl();

            FindNPCInCurrArea((NPCBase npc) =>
            {
                xiaoyu = npc;
            }, "k10001", Procedure01N1);
        }
        else
        {
            storying = null;
            return;
        }
        
    }

    private void Procedure01N1()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(xiaoyu, Procedure01N2);
    }

    private void Procedure01N2()
    {
        player.SetDirection(RoleDir.left);
        MoveCtrlNode mcn = new MoveCtrlNode();
        // The first count is the row difference, and the second stops xiaoyu one column short of
        // the player. Example: xiaoyu (4,10) and player (8,7) give down 3 and right 3, ending at
        // column 7 beside the player at 8.
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.down, xiaoyu.tY - player.tY, 0.1f));
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.right, player.tX - xiaoyu.tX - 1, 0.1f));
        xiaoyu.StartMove(mcn, Procedure01N3);
    }

    private void Procedure01N3()
    {
        xiaoyu.TowardToRole(player);
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure01N4);
    }

    private void Procedure01N4()
    {
        // Control returns before the tutorial panel loads. PlayTutorial runs in the load callback
        // once the panel's GameObject exists.
        GameUIControl.Instance.AllowControl();
        GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_tutorial_Save, (GameObject go) =>
        {
            go.GetComponent<Panel_tutorial_Save>().PlayTutorial();
        });
        // The step is advanced with the false argument and storying is cleared without calling
        // SetState. A later HandleParam call then reads a step above 0 and can take the TEST_T2
        // branch.
        SetStep(GetCurentStep() + 1, false);
        storying = null;
    }
   

    private void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(player, Procedure02);
    }

    private void Procedure02()
    {
        // The current run flag is saved so that scripted walks happen at walking pace; Procedure08
        // sets it back to true only if it was on.
        isRun = player.bRun;
        if(isRun)
        {
            player.bRun = false;
        }

        MoveCtrlNode mcn = new MoveCtrlNode();

        int distY = player.tY - assistant.tY;
        if (distY > 0)
        {
            mcn.moveDatas.Add(new MoveCtrlData(RoleDir.down, distY, 0.1f));
        }
        else if (distY < 0)
        {
            distY = Mathf.Abs(distY);
            mcn.moveDatas.Add(new MoveCtrlData(RoleDir.up, distY, 0.1f));
        }

        // The -1 stops the player one tile left of the assistant. Example: assistant tX 20 and
        // player tX 15 give right 4.
        int distX = assistant.tX - player.tX - 1;

        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.right, distX, 0.1f));

        player.StartMove(mcn, Procedure03);
    }

    private void Procedure03()
    {
        assistant.TowardToRole(player);
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[1], Procedure04);

    }

    private void Procedure04()
    {
        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        // The same MoveCtrlNode instance is passed to both StartMove calls. Only the player's move
        // carries the Procedure05 callback.
        assistant.StartMove(mcn);

        player.StartMove(mcn, Procedure05);
    }

    private void Procedure05()
    {
        MapManager.Instance.StartCoroutine(Procedure05N());
    }

    private IEnumerator Procedure05N()
    {
        yield return new WaitForSeconds(0.5f);
        assistant.TowardToRole(player);
        yield return new WaitForSeconds(0.5f);
        player.TowardToRole(assistant);
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[2], Procedure06);
    }

    private void Procedure06()
    {
        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.up, 2, 0.1f));
        assistant.StartMove(mcn, Procedure07);
    }

    private void Procedure07()
    {
        assistant.gameObject.SetActive(false);


        GameData gameData = DataManager.I.currData;
        NPCLoadData nld;
        nld = gameData.GetTaskNPCLoadData("k10003");
        // The assistant is hidden in this scene, and its load data now places it in area
        // TEST_T2_H1_L1.
        nld.areaType = GameAreaType.TEST_T2_H1_L1;
        nld.loadState = LoadState.LoadAndActive;

        MoveCtrlNode mcn2 = new MoveCtrlNode();
        mcn2.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        mcn2.moveDatas.Add(new MoveCtrlData(RoleDir.up, 3, 0.1f));
        player.StartMove(mcn2, Procedure08);
    }

    private void Procedure08()
    {
        if (isRun)
        {
            player.bRun = true;
        }
        SetState(MissionState.Finish);
        GameUIControl.Instance.AllowControl();

    }
}
