/*
 * Finishes as soon as it is handled, with no dialog, movement or NPC changes.
 */
using UnityEngine;
using DG.Tweening;

public class Mission_M_End : Mission
{
    PlayerControl player;

    public Mission_M_End()
    {
    }
    public override void HandleParam(MissionParam mp)
    {
        player = PlayerControl.Instance;
        SetState(MissionState.Finish);
    }
}
