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

    public void AddAchiData(Achievement achievement)
    {
        throw new System.NotImplementedException();
    }

    public int ChooseAchievementType(Achievement achievement)
    {
        throw new System.NotImplementedException();
    }

    public bool CheckAchievementState(List<List<Achievement>> lists)
    {
        throw new System.NotImplementedException();
    }

    public void GetBox()
    {
        throw new System.NotImplementedException();
    }

    public void CatchTimeSpace()
    {
        throw new System.NotImplementedException();
    }
}
