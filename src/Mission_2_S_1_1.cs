/*
 * Plays one dialog with input blocked, then marks the mission Finished and re-enables input;
 * HandleParam does this whatever the current state and does not call base.HandleParam.
 */
using UnityEngine;
using DG.Tweening;

public class Mission_2_S_1_1 : Mission
{
    private NPCBase guangzhu5;
    private GameData gameData;

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_2_S_1_1");
        GameUIControl.Instance.NotAllowControl();
        Procedure01();
    }

    private void Procedure01()
    {
        MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogIds[0], Procedure02);
    }

    private void Procedure02()
    {
        SetState(Finished);
        GameUIControl.Instance.AllowControl();
    }

    private void Procedure03()
    {
    }

    private void Procedure04()
    {
    }


}
