using System;
using System.Collections.Generic;

/// <summary>
/// An NPC record a mission state sets: where the NPC goes and what talking to it does.
/// </summary>
[Serializable]
public class NPCPairLoadData
{
    public string npcKey;
    public bool taskNPC = true;
    public GameAreaType areaType;
    public LoadState loadState;
    public NPCBattleState battleState;
    public int missionId;
    public bool usePositionSettings;
    public int x;
    public int y;
    public RoleDir dir;

    public static void SetLoadDatas(List<NPCPairLoadData> datas)
    {
        throw new System.NotImplementedException();
    }
}
