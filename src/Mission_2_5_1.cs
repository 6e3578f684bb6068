/*
 * Scripts guanzhu2 (k10078) smashing a map object at tile (194, 133) and then leaving. After the
 * first dialog, the Smash animation and gravel sound play, then the object's own animation. The
 * object is then disabled and destroyed before the chain continues. A short coroutine turns
 * guanzhu2 left for the next dialog. Procedure07 hides guanzhu2, stops its load in YS_F2_A1 and
 * loads k10078 in YS_T1_H1_L1 with a battle sending the next main mission's param.
 */
using System.Collections;
using UnityEngine;
public class Mission_2_5_1 : Mission
{
    private NPCBase guanzhu2;

    private GameData gameData;

    public Mission_2_5_1()
    {
    }

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_2_5_1");

        GameUIControl.Instance.NotAllowControl();
        FindNPCInCurrArea(npc =>
        {
            guanzhu2 = npc;
        }, "k10078", Procedure01);
    }

    private void Procedure01()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure02);
    }

    private void Procedure02()
    {
        guanzhu2.SetDirection(RoleDir.down);
        MutableObjControl mc = MapManager.Instance.GetMutObjCtrlInPoint(194, 133);
        // With no object at (194, 133) the chain ends here and control is not re-enabled.
        if (mc != null)
        {
            // The fixed data is captured before the animations so DestroyMutObj can use it inside
            // the nested callback.
            MutableObjBase mo = mc.fixedData;
            GameUIControl.Instance.NotAllowControl();
            GameUIControl.Instance.PlayMutAnim(MutAnimType.Smash, () => {
                ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.SpecialGravel);

                mc.PlayAnim(() => {
                    mc.Disable();
                    MapManager.Instance.DestroyMutObj(mo);
                    Procedure03();
                });
            });
        }        
    }

    private void Procedure03()
    {
        MapManager.Instance.StartCoroutine(Procedure03Plus());
    }

    private IEnumerator Procedure03Plus()
    {
        yield return new WaitForSeconds(0.2f);

        guanzhu2.SetDirection(RoleDir.left);

        UIDialogMenu.Instance.Open(pickUpDialogIds[1], Procedure04);
    }

    private void Procedure04()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(guanzhu2, Procedure05);
    }

    private void Procedure05()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[2], Procedure06);
    }

    private void Procedure06()
    {
        MoveCtrlNode mcNode = new MoveCtrlNode();
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.left, 2, 0.1f));
        mcNode.moveDatas.Add(new MoveCtrlData(RoleDir.up, 6, 0.1f));
        guanzhu2.StartMove(mcNode, Procedure07);
    }

    private void Procedure07()
    {
        guanzhu2.gameObject.SetActive(false);

        NPCLoadData npcData = guanzhu2.loadData;
        npcData.areaType = GameAreaType.YS_F2_A1;
        npcData.loadState = LoadState.DoNotLoad;

        npcData = DataManager.I.currData.GetTaskNPCLoadData("k10078");
        npcData.areaType = GameAreaType.YS_T1_H1_L1;
        npcData.loadState = LoadState.LoadAndActive;
        npcData.battleState = NPCBattleState.BattleAndSendMissionParam;
        npcData.missionId = GetNextMainMissionId();

        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }
}
