/*
 * Plays a short scripted scene with the player's input locked: an exclamation mark over NPC
 * k10104, a one-tile step by the player, a dialog, then the exp-allocation tutorial panel. Each
 * step is started from the completion callback of the one before, so the steps run strictly in
 * order. At the end the run flag is restored, NPCs k12112 and k10104 are moved into their next
 * areas in the current save data, the mission is marked finished and control is handed back.
 */
using UnityEngine;


/// <summary>
/// 任務完成後傳送到[G]修行巷，與Danil對話後推劇情3-1，不用和誰戰鬥
/// </summary>
public class Mission_M_11_1 : Mission
{

    private NPCBase teacher;//Danil

    private PlayerControl player = null;//玩家

    GameData gameData;

    /// <summary>
    /// Run flag as it was before the scripted step; Procedure03 reads it to decide whether to
    /// switch running back on.
    /// </summary>
    private bool isRun;

    public Mission_M_11_1()
    {

    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_M_11_1");
        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();
        FindNPCInCurrArea((npc) => {
            teacher = npc;
        }, "k10104");
        Procedure01N();
    }

    private void Procedure01N()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(teacher, new System.Action(Procedure01N2));
    }

    private void Procedure01N2()
    {
        // Running is switched off for the scripted step and switched back on in Procedure03 only
        // if it was on here.
        isRun = player.bRun;
        if (isRun)
        {
            player.bRun = false;
        }
        //向前移動一格
        MoveCtrlNode move = new MoveCtrlNode();
        move.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        player.StartMove(move, new System.Action(Procedure01));
    }

    private void Procedure01()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], new System.Action(Procedure02));
    }

    private void Procedure02()
    {
        GameUIControl.Instance.LoadUINP(GameUIType.pnl_allotexp_tutorial, (GameObject go) =>
        {
            go.GetComponent<UIAllotExpTutorial>().PlayIt(new System.Action(() => {
                // The tutorial panel is deleted before the story continues, so it is gone by the
                // time control is allowed again.
                GameUIControl.Instance.DeletePanel(go);
                Procedure03();//繼續劇情
            }));
        });
    }

    private void Procedure03()
    {
        if (isRun)
        {
            player.bRun = true;
        }
        GameData gameData = DataManager.I.currData;
        NPCLoadData nPCLoadData = gameData.GetTaskNPCLoadData("k12112");//克
        nPCLoadData.areaType = GameAreaType.TEST_T3;
        nPCLoadData.loadState = LoadState.LoadAndActive;
        nPCLoadData = gameData.GetTaskNPCLoadData("k10104");//danil
        nPCLoadData.areaType = GameAreaType.TEST_T3_H1_L1;
        nPCLoadData.loadState = LoadState.LoadAndActive;
        // k10104 is placed in its new area without a battle.
        nPCLoadData.battleState = NPCBattleState.DoNotBattle;

        SetState(Finished);
        GameUIControl.Instance.AllowControl();
        Debug.Log("播放結束了！");
    }
}
