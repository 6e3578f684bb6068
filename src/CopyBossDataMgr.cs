/*
 * Loads the copy boss award list from a Resources asset the first time Instance is read, and
 * GetAwardDataMgr returns that same list; if the asset is missing, Instance is null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The copy bosses' award tables (Resources/CopyBossDataMgr.json).
/// </summary>
public class CopyBossDataMgr : ScriptableObject
{
    private static CopyBossDataMgr _instance;

    public static CopyBossDataMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<CopyBossDataMgr>("CopyBossDataMgr");
            }
            return _instance;
        }
    }

    public List<CopyBossAwardData> awardDatas = new List<CopyBossAwardData>();

    public List<CopyBossAwardData> GetAwardDataMgr()
    {
        return awardDatas;
    }
}
