/*
 * Writes the NPC records a mission state lists into the save, then shows or hides any live NPC
 * that uses the same record object.
 */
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
        GameData gd = DataManager.I.currData;
        foreach (NPCPairLoadData data in datas)
        {
            // Task NPCs have one record per key, other NPCs one per key and area.
            NPCLoadData ld = data.taskNPC ? gd.GetTaskNPCLoadData(data.npcKey) : gd.GetNPCLoadData(data.npcKey, data.areaType);
            ld.areaType = data.areaType;
            ld.loadState = data.loadState;
            ld.battleState = data.battleState;
            ld.missionId = data.missionId;
            ld.usePositionSettings = data.usePositionSettings;
            // Without position settings the record keeps its old tile and facing.
            if (data.usePositionSettings)
            {
                ld.x = data.x;
                ld.y = data.y;
                ld.dir = data.dir;
            }
            NPCBase npc = RoleManager.Instance.GetNPCByNameKey(data.npcKey);
            // A reference check: an NPC placed from a different record is left alone, and this one
            // is shown only when active and in the current area.
            if (npc != null && npc.loadData == ld)
            {
                npc.gameObject.SetActive(ld.loadState == LoadState.LoadAndActive && ld.areaType == TransferManager.Instance.currGameArea);
            }
        }
    }
}
