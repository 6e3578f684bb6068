using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The NPC table (Resources/NPCDataMgr.json): one row per NPC and area.
/// </summary>
public class NPCDataMgr : ScriptableObject
{
    public List<NPCCData> database = new List<NPCCData>();
}
