/*
 * Achievement progress is read fresh from the current save on each call. Sync points achiDataList
 * at the save's list, IsGet and ChooseAchievementType call it before reading, and
 * CheckAchievementState combines the two to tell whether any achievement can be claimed. GetBox
 * and CatchTimeSpace raise the save counters that the boxNum and timeSpaceNum achievements read.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts achievement progress from the save and keeps which achievements were claimed.
/// </summary>
public class AchievementTool : MonoSingleton<AchievementTool>
{
    [System.Serializable]
    public class AchiData
    {
        public int hashID;
        public bool isGet;
    }

    public List<AchiData> achiDataList = new List<AchiData>();

    /// <summary>
    /// Assigns the save's own list rather than a copy, so entries added later through achiDataList
    /// land in the save.
    /// </summary>
    GameData Sync()
    {
        GameData data = DataManager.I.currData;
        achiDataList = data.achiDatas;
        return data;
    }

    public void AddAchiData(Achievement achievement)
    {
        // IsGet runs Sync first, so the Add below goes into the current save's list before the
        // save is written.
        if (!IsGet(achievement.hashID))
        {
            achiDataList.Add(new AchiData { hashID = achievement.hashID, isGet = achievement.isGet });
        }
        DataManager.I.TrySaveGameData(null);
    }

    public bool IsGet(int hashID)
    {
        Sync();
        return achiDataList.Exists(a => a.hashID == hashID && a.isGet);
    }

    public int ChooseAchievementType(Achievement achievement)
    {
        GameData data = Sync();
        switch (achievement.pmType)
        {
            case AchiDetailsType.pmNum:
                // Party and storage together, so a pokemon moved to storage still counts.
                return data.pokemons.Count + data.store.Count;
            case AchiDetailsType.missionNum:
                return data.missions.FindAll(m => m.state == Mission.Awarded).Count;
            case AchiDetailsType.boxNum:
                return data.openedBoxCount;
            case AchiDetailsType.timeSpaceNum:
                return data.timeSpaceSkipCount;
            case AchiDetailsType.layerNum:
                return data.tsLayerData.maxLayer;
        }
        return 0;
    }

    public bool CheckAchievementState(List<List<Achievement>> lists)
    {
        foreach (List<Achievement> list in lists)
        {
            foreach (Achievement a in list)
            {
                // An unclaimed achievement whose count has reached its total makes the result
                // true. With totalNum 10 and a count of 10 it qualifies.
                if (!IsGet(a.hashID) && ChooseAchievementType(a) >= a.totalNum)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void GetBox()
    {
        Sync().openedBoxCount++;
    }

    public void CatchTimeSpace()
    {
        Sync().timeSpaceSkipCount++;
    }
}
