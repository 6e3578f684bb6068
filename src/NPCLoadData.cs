using System;

/// <summary>
/// The save's record of an NPC: where it stands, whether it is placed, and what talking to it does.
/// </summary>
[Serializable]
public class NPCLoadData
{
    public string nameKey;
    public GameAreaType areaType;
    public LoadState loadState = LoadState.LoadAndActive;
    public NPCBattleState battleState = NPCBattleState.Normal;
    public int missionId;
    public bool usePositionSettings;
    public int x;
    public int y;
    public RoleDir dir = RoleDir.down;
    public bool ignoreBlock;
}
