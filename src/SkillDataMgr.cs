/*
 * Loads the skill table asset on first use and finds a skill by hashId with a linear search,
 * giving null for no match. If the asset is missing, each access retries the load.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skill table (Resources/SkillDataMgr.json).
/// </summary>
public class SkillDataMgr : ScriptableObject
{
    private static SkillDataMgr _instance;

    public static SkillDataMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<SkillDataMgr>("SkillDataMgr");
            }
            return _instance;
        }
    }

    public List<SkillDataInDB> database = new List<SkillDataInDB>();

    public SkillDataInDB GetData(int hashId)
    {
        return database.Find(s => s.hashId == hashId);
    }
}
