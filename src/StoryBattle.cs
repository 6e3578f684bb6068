/*
 * Starts a story-mode battle between the player's side and an AI trainer and hands
 * result.leftWinner to the callback. StartSoloBattle prefers the AI ids on the named NPC's row for
 * the current area and falls back to this battle's own aiIds list. Both paths add the self player
 * first, then the AI player, and then start the battle.
 */
using System;

/// <summary>
/// A mission's battle: against the trainer of the story battle table, or (solo) the NPC named.
/// </summary>
[Serializable]
public class StoryBattle
{
    public int missionId;
    public bool solo;
    public string npcKey;
    public System.Collections.Generic.List<int> aiIds = new System.Collections.Generic.List<int>();
    public FightSceneType sceneType = FightSceneType.Unknown;

    public void StartBattle(Action<bool> end)
    {
        Fight(aiIds, end);
    }

    public void StartSoloBattle(string npcKey, Action<bool> end)
    {
        NPCCData npc = RoleManager.Instance.GetNPCDataInCurrArea(npcKey);
        Fight(npc != null && npc.aiIds.Count > 0 ? npc.aiIds : aiIds, end);
    }

    private void Fight(System.Collections.Generic.List<int> ids, Action<bool> end)
    {
        BattleMgr mgr = BattleMgr.Instance;
        mgr.AddPlayer(BattlePlayer.GenerateSelfPlayer());
        mgr.AddPlayer(BattlePlayer.GenerateAIPlayer(ids, false));
        mgr.StartBattle(BattleMode.Story, sceneType, result =>
        {
            if (end != null)
            {
                end(result.leftWinner);
            }
        });
    }
}
