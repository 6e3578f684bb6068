/*
 * Moves an NPC onto tiles next to the player and runs a talk: controls are locked, the NPC faces
 * the player and the dialog opens. When it closes, AfterTalk uses the saved battleState to choose
 * between sending a mission param, starting a fight, or handing control back.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// An NPC on the map, placed from its NPCLoadData; talking to it opens its dialog and its battleState decides what follows.
/// </summary>
public class NPCBase : RoleBase
{
    public string nameKey;
    public NPCLoadData loadData;

    public void ApproachRole(PlayerControl player)
    {
        int x, y;
        // Stands on the player's back tile and faces the way the player faces.
        player.GetBackPoint(out x, out y);
        SetRolePoint(x, y);
        SetDirection(player.roleDir);
    }

    public void Follow(int x, int y, float seconds)
    {
        StopMove();
        if (x == tX && y == tY)
        {
            return;
        }
        TowardTile(x, y);
        StartCoroutine(StepTo(x, y, seconds));
    }

    private void TowardTile(int x, int y)
    {
        // Horizontal first: going from (2,5) to (4,6) the NPC faces right.
        if (x != tX)
        {
            SetDirection(x > tX ? RoleDir.right : RoleDir.left);
        }
        else
        {
            SetDirection(y > tY ? RoleDir.up : RoleDir.down);
        }
    }

    public void Talk()
    {
        GameUIControl.Instance.NotAllowControl();
        TowardToRole(PlayerControl.Instance);
        UIDialogMenu.Instance.Open(this, AfterTalk);
    }

    private void AfterTalk()
    {
        NPCCData data = RoleManager.Instance.GetNPCDataInCurrArea(nameKey);
        if (loadData.battleState == NPCBattleState.BattleAndSendMissionParam)
        {
            GameUIControl.Instance.AllowControl();
            MissionManager.Instance.SendParam(new BattleMissionParam { hashId = loadData.missionId, npc = this });
        }
        else if (data != null && (loadData.battleState == NPCBattleState.BattleAndGetAwards
            || (loadData.battleState == NPCBattleState.Normal && data.roleFunType == RoleFunType.Fight)))
        {
            // The fight path leaves control locked.
            Fight(data, loadData.battleState == NPCBattleState.BattleAndGetAwards);
        }
        else
        {
            GameUIControl.Instance.AllowControl();
        }
    }

    private void Fight(NPCCData data, bool awards)
    {
        BattleMgr bMgr = BattleMgr.Instance;
        bMgr.AddPlayer(BattlePlayer.GenerateSelfPlayer());
        bMgr.AddPlayer(BattlePlayer.GenerateAIPlayer(data.aiIds, false));
        bMgr.StartBattle(BattleMode.Story, FightSceneType.Unknown, (result) =>
        {
            // A loss sends the player to the born point. A win after BattleAndGetAwards sets the
            // save record to Normal, so the award is given once; later talks fight again, without
            // an award, only if the NPC's role is Fight.
            if (!result.leftWinner)
            {
                MapManager.Instance.ForceToBornPoint();
            }
            else if (awards)
            {
                loadData.battleState = NPCBattleState.Normal;
                if (data.awardId > 0)
                {
                    MissionManager.Instance.ApplyAwards(data.awardId, data.awardAmount);
                }
            }
        });
    }
}
