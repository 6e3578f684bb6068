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

    /// <summary>
    /// The claimed achievements: the save's list (GameData.achiDatas).
    /// </summary>
    public List<AchiData> achiDataList = new List<AchiData>();

    /// <summary>
    /// Points achiDataList at the save in use (a load replaces it).
    /// </summary>
    GameData Sync()
    {
        GameData data = DataManager.I.currData;
        achiDataList = data.achiDatas;
        return data;
    }

    /// <summary>
    /// Records the achievement's claim in the save and saves.
    /// </summary>
    public void AddAchiData(Achievement achievement)
    {
        if (!IsGet(achievement.hashID))
        {
            achiDataList.Add(new AchiData { hashID = achievement.hashID, isGet = achievement.isGet });
        }
        DataManager.I.TrySaveGameData(null);
    }

    /// <summary>
    /// Whether the achievement's reward was claimed (the save says).
    /// </summary>
    public bool IsGet(int hashID)
    {
        Sync();
        return achiDataList.Exists(a => a.hashID == hashID && a.isGet);
    }

    /// <summary>
    /// The achievement's progress: the save's count that its detail type reads.
    /// </summary>
    public int ChooseAchievementType(Achievement achievement)
    {
        GameData data = Sync();
        switch (achievement.pmType)
        {
            case AchiDetailsType.pmNum:
                return data.pokemons.Count + data.store.Count;
            case AchiDetailsType.missionNum:
                return data.missions.FindAll(m => m.state == (int)Mission.State.Awarded).Count;
            case AchiDetailsType.boxNum:
                return data.openedBoxCount;
            case AchiDetailsType.timeSpaceNum:
                return data.timeSpaceSkipCount;
            case AchiDetailsType.layerNum:
                return data.tsLayerData.maxLayer;
        }
        return 0;
    }

    /// <summary>
    /// Whether an achievement of the lists is reached and not yet claimed.
    /// </summary>
    public bool CheckAchievementState(List<List<Achievement>> lists)
    {
        foreach (List<Achievement> list in lists)
        {
            foreach (Achievement a in list)
            {
                if (!IsGet(a.hashID) && ChooseAchievementType(a) >= a.totalNum)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Counts an opened treasure box.
    /// </summary>
    public void GetBox()
    {
        Sync().openedBoxCount++;
    }

    /// <summary>
    /// Counts a time-space cooldown skipped with gold.
    /// </summary>
    public void CatchTimeSpace()
    {
        Sync().timeSpaceSkipCount++;
    }
}
