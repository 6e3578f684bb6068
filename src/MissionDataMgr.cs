using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mission table (Resources/MissionDataMgr.json): the missions, the awards they and the map's
/// chests name by id, and the missions' story battles.
/// </summary>
public class MissionDataMgr : ScriptableObject
{
    public List<MissionDataInDB> database = new List<MissionDataInDB>();
    public List<MissionAward> awards = new List<MissionAward>();
    public List<StoryBattle> storyBattles = new List<StoryBattle>();
}
