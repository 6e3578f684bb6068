using UnityEngine;

/// <summary>
/// The battle tables: attribute effectiveness and the like (Resources/BattleDataMgr.json).
/// </summary>
public class BattleDataMgr : ScriptableObject
{
    private static BattleDataMgr _instance;

    public static BattleDataMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<BattleDataMgr>("BattleDataMgr");
            }
            return _instance;
        }
    }

    public void Init()
    {
        throw new System.NotImplementedException();
    }
}
