/*
 * Scripts a scene in area TEST_T2 with the assistant ("k10003") and cline ("k10008"). The player
 * walks 6 tiles up, an exclamation mark plays over cline, and two dialogs follow. The assistant
 * then walks 5 down and is hidden. The player's run flag is switched off for the walk and restored
 * at the end. The assistant's load data is set back to TEST_T2, and the mission finishes.
 */
using UnityEngine;

public class Mission_M_6_2 : Mission
{
    private NPCBase assistant;
    private NPCBase cline;
    private PlayerControl player;
    private GameData gameData;
    private bool isRun;
    public Mission_M_6_2()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("cccnnnn");
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();
        // This lookup has no continuation and only fills cline. Procedure01 is chained to the
        // assistant lookup that follows, and Procedure03 later reads cline.
        FindNPCInCurrArea((NPCBase npc) =>
        {
            cline = npc;
        }, "k10008");
        FindNPCInCurrArea((NPCBase npc) =>
        {
            assistant = npc;
        }, "k10003", Procedure01);
    }

    private void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(player, Procedure02);
    }

    private void Procedure02()
    {
        // isRun keeps the player's run flag; Procedure07 turns running back on only when this
        // saved value is true.
        isRun = player.bRun;
        if (isRun)
        {
            player.bRun = false;
        }

        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.up, 6, 0.1f));

        player.StartMove(mcn, Procedure03);
    }

    private void Procedure03()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(cline, Procedure04);
    }

    private void Procedure04()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure05);
    }

    private void Procedure05()
    {
        // Both roles turn toward each other before the second dialog, so the conversation faces
        // correctly wherever the 6-tile walk ended.
        assistant.TowardToRole(player);
        player.TowardToRole(assistant);
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[1], Procedure06);
    }

    private void Procedure06()
    {
        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.down, 5, 0.1f));
        assistant.StartMove(mcn, Procedure07);
    }

    private void Procedure07()
    {
        assistant.gameObject.SetActive(false);

        if (isRun)
        {
            player.bRun = true;
        }


        GameData gameData = DataManager.I.currData;
        NPCLoadData nld;

        nld = gameData.GetTaskNPCLoadData("k10003");
        // The assistant is hidden here, and its load data is set to reappear active in area
        // TEST_T2.
        nld.areaType = GameAreaType.TEST_T2;
        nld.loadState = LoadState.LoadAndActive;

        SetState(MissionState.Finish);
        GameUIControl.Instance.AllowControl();
    }
}
