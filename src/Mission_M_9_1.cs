/*
 * Plays a scene with the "k10003" NPC, stored in the field named xiaoyu. The NPC is put at tile
 * (105,77) with a grass effect, and the player walks to it. A dialog plays, then the capture-mode
 * battle tutorial runs, followed by a second dialog. The NPC then walks 7 left and is hidden. The
 * player's run flag is switched off for the walk and restored at the end, and "k10004" is set to
 * load in TEST_T3 with the next main mission.
 */
using UnityEngine;

public class Mission_M_9_1 : Mission
{
    private NPCBase xiaoyu;
    private PlayerControl player;
    private GameData gameData;
    private bool isRun;
    /// <summary>
    /// The same tile (105,77) that the previous mission writes into this NPC's load data.
    /// </summary>
    private MapPoint npcPos = new MapPoint(105, 77);
    public Mission_M_9_1()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_M_9_1");
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea((NPCBase npc) =>
        {
            xiaoyu = npc;
        }, "k10003",Procedure01);
    }

    private void Procedure01()
    {
        // The NPC is snapped to npcPos before the grass effect plays on it, so the effect and the
        // player's path both use that tile.
        xiaoyu.SetRolePoint(npcPos.x, npcPos.y);
        MapManager.Instance.GetGrassEffect().PlayEF(xiaoyu);

        MapManager.Instance.GetExcalmatoryMark().Play(player, Procedure02);
    }

    private void Procedure02()
    {
        isRun = player.bRun;
        if (isRun)
        {
            player.bRun = false;
        }
        MoveCtrlNode mcn = new MoveCtrlNode();

        // The -1 stops the player one column right of the NPC. Example: player (110,80) and NPC
        // (105,77) give left 4 and down 3. Gaps of zero or below add no leg for that axis.
        int distX = player.tX - xiaoyu.tX-1;
        if (distX > 0)
        {
            mcn.moveDatas.Add(new MoveCtrlData(RoleDir.left, distX, 0.1f));
        }

        int distY = player.tY - xiaoyu.tY;
        if (distY > 0)
        {
            mcn.moveDatas.Add(new MoveCtrlData(RoleDir.down, distY, 0.1f));
        }

        player.StartMove(mcn, Procedure03);
    }

    private void Procedure03()
    {
        xiaoyu.TowardToRole(player);
        player.TowardToRole(xiaoyu);
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure04);
    }

    private void Procedure04()
    {
        // Starts the capture-mode battle tutorial; Procedure05 runs when it reports completion and
        // first stops the battle music.
        BattleTutorial.Instance.Play(BattleTutorial.Mode.Capture,Procedure05);
    }

    private void Procedure05()
    {
        AudioManager.Instance.BattleBGMStop();
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[1], Procedure06);
    }

    private void Procedure06()
    {
        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.left, 7, 0.1f));
        xiaoyu.StartMove(mcn, Procedure07);
    }

    private void Procedure07()
    {
        xiaoyu.gameObject.SetActive(false);

        if (isRun)
        {
            player.bRun = true;
        }


        NPCLoadData ld = DataManager.I.currData.GetTaskNPCLoadData("k10003");
        // The NPC stops loading once it has left the scene, and "k10004" takes over as the holder
        // of the next main mission in TEST_T3.
        ld.loadState = LoadState.DoNotLoad;

        ld = DataManager.I.currData.GetTaskNPCLoadData("k10004");
        ld.areaType = GameAreaType.TEST_T3;
        ld.loadState = LoadState.LoadAndActive;
        ld.missionId = GetNextMainMissionId(0);

        SetState(MissionState.Finish);
        GameUIControl.Instance.AllowControl();
    }
}
