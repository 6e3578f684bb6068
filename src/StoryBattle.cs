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
        throw new System.NotImplementedException();
    }

    public void StartSoloBattle(string npcKey, Action<bool> end)
    {
        throw new System.NotImplementedException();
    }
}
