/*
 * Plays a short scripted scene with the NPC "k10040": an exclamation mark over it, then a walk
 * toward the player's row, a dialog and a step back. Player input is blocked in HandleParam and
 * only re-enabled in Procedure05. Each step passes the next ProcedureNN method as its completion
 * callback, so the steps run strictly in order. At the end it moves the "k10003" task NPC to area
 * YS_T1, chains it to the next main mission and marks this mission finished.
 */
using UnityEngine;
using System.Collections;

public class Mission_2_1_1 : Mission
{
    private NPCBase teddy;
    private PlayerControl player;
    private GameData gameData;

    public Mission_2_1_1()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_2_1_1");
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();


        // The lambda stores the found NPC in teddy; Procedure01 is passed as the continuation, and
        // every later step reads teddy.
        FindNPCInCurrArea((NPCBase npc) =>
        {
            teddy = npc;
        }, "k10040", Procedure01);

   
    }

    private void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(teddy, Procedure02);
    }

    private void Procedure02()
    {
        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.left, 3, 0.1f));

        // Vertical gap between player and teddy. Example: player tY 10 and teddy tY 7 give 3, so
        // an "up 3" leg is added. When the rows are equal, no vertical leg is added.
        int distY = player.tY - teddy.tY;
        if (distY > 0)
        {
            mcn.moveDatas.Add(new MoveCtrlData(RoleDir.up, distY, 0.1f));

        }
        else if (distY < 0)
        {
            distY = Mathf.Abs(distY);
            mcn.moveDatas.Add(new MoveCtrlData(RoleDir.down, distY, 0.1f));
        }

        // Zero-count left entry appended after the vertical leg, so the last entry in the sequence
        // points left.
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.left, 0, 0.1f));
        teddy.StartMove(mcn, Procedure03);
    }

    private void Procedure03()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure04);
    }

    private void Procedure04()
    {
        MoveCtrlNode mcn = new MoveCtrlNode();
        mcn.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        teddy.StartMove(mcn, Procedure04N1);
    }

    private void Procedure04N1()
    {
        MapManager.Instance.StartCoroutine(Procedure04N2());
    }


    /// <summary>
    /// The 0.2 s pause separates the step up from the turn to face down, before the load data is
    /// rewritten.
    /// </summary>
    private IEnumerator Procedure04N2()
    {

        yield return new WaitForSeconds(0.2f);
        teddy.SetDirection(RoleDir.down);
        Procedure05();
    }

    private void Procedure05()
    {
        NPCLoadData nld;
        nld = DataManager.I.currData.GetTaskNPCLoadData("k10003");
        nld.areaType = GameAreaType.YS_T1;
        nld.loadState = LoadState.LoadAndActive;
        // Argument 0 is passed to the base class to pick the next main mission, which is then
        // attached to the "k10003" NPC.
        nld.missionId = GetNextMainMissionId(0);
        SetState(MissionState.Finish);
        GameUIControl.Instance.AllowControl();
    }

}
