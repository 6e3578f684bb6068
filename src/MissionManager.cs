using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates each mission of the mission table (the script class of its id, or a plain Mission),
/// keeps their save records, and routes mission params to them.
/// </summary>
public class MissionManager : MonoSingleton<MissionManager>
{
    public void Init()
    {
        throw new System.NotImplementedException();
    }

    public Mission GetMission(int hashId)
    {
        throw new System.NotImplementedException();
    }

    public List<Mission> GetMissions(MainType type, bool showInPanelOnly)
    {
        throw new System.NotImplementedException();
    }

    public void SendParam(MissionParam mp)
    {
        throw new System.NotImplementedException();
    }

    public void SetStoryingMission(Mission mission)
    {
        throw new System.NotImplementedException();
    }

    public StoryBattle GetStoryBattle(int missionId)
    {
        throw new System.NotImplementedException();
    }

    public MissionAward GetAward(int awardId)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// Grants an award by id (a chest's, a task item's).
    /// </summary>
    public void ApplyAwards(int awardId, int amount)
    {
        // an item id (gold 4001, exp 4002, diamonds 4003, other items): into the purse or the bag
        ItemMgr.Instance.GetItem(awardId).ApplyUsingInLottery(amount);
    }

    /// <summary>
    /// Counts a picked item toward the missions that collect it; true when one of them is complete.
    /// </summary>
    public bool CollectItem(int itemId)
    {
        throw new System.NotImplementedException();
    }
}
