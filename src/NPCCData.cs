using System;
using System.Collections.Generic;

/// <summary>
/// An NPC in the NPC table: its key, area, place, what it is for, its dialog, the defaults of its save
/// record, and for a fighter its pokemons (AI ids) and the award for beating it.
/// </summary>
[Serializable]
public class NPCCData
{
    public string nameKey;
    public MapAreaType mapArea;
    public GameAreaType gameArea;
    public int x;
    public int y;
    public RoleDir dir = RoleDir.down;
    public RoleFunType roleFunType;
    public int dialogId;
    public NPCExtendData extendData = new NPCExtendData();
    public LoadState loadState = LoadState.LoadAndActive;
    public NPCBattleState battleState = NPCBattleState.Normal;
    public int missionId;
    public List<int> aiIds = new List<int>();
    public int awardId;
    public int awardAmount;
}
