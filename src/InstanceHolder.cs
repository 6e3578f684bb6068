/*
 * Bootstraps the game's global managers in Awake, in a fixed order. DataManager and BattleDataMgr
 * are set up first. After that, most managers get their own GameObject, are kept across scene
 * loads, and call Init right after creation. Awake then hooks the area change callback on the
 * parent MapManager and subscribes to player steps. Every 100 steps, the first party member gets
 * feed experience. The static helpers compare a version string against excelVer through the
 * singleton Instance.
 */
using UnityEngine;

public class InstanceHolder : MonoSingleton<InstanceHolder>
{
    /// <summary>
    /// Data table version checked by IsSameExcelVer and IsVersion2.
    /// </summary>
    public int excelVer;

    void Awake()
    {
        // These two run before any manager is created, and many of the Init calls below may read
        // the data they set up.
        DataManager.I.Init();
        BattleDataMgr.Instance.Init();
        // These three objects are created without Init and without a DontDestroyOnLoad call here.
        new GameObject("OpenIABEventManager").AddComponent<OpenIABEventManager>();

        new GameObject("OpenIABHandler").AddComponent<OpenIABHandler>();

        new GameObject("GameCenterHandler").AddComponent<GameCenterHandler>();

        // Each pattern below is create, keep across scenes, then Init, so every Init runs during
        // this Awake in the order written.
        BattleBuffMgr battleBuff = new GameObject("BattleBuffMgr").AddComponent<BattleBuffMgr>();
        DontDestroyOnLoad(battleBuff.gameObject);
        battleBuff.Init();
       
        AreaItemManager areaItem = new GameObject("AreaItemManager").AddComponent<AreaItemManager>();
        DontDestroyOnLoad(areaItem.gameObject);
        areaItem.Init();

        PokemonFeedMgr feedMgr = new GameObject("PokemonFeedMgr").AddComponent<PokemonFeedMgr>();
        DontDestroyOnLoad(feedMgr.gameObject);
        feedMgr.Init();

        SuperEvolutionDataManager SEMgr = new GameObject("SuperEvolutionDataManager").AddComponent<SuperEvolutionDataManager>();
        DontDestroyOnLoad(SEMgr.gameObject);
        SEMgr.Init();

        BornPointMgr birtMgr = new GameObject ("BornPointMgr").AddComponent<BornPointMgr>();
        DontDestroyOnLoad (birtMgr.gameObject);
        birtMgr.Init ();

        AudioManager audioMgr = new GameObject ("AudioManager").AddComponent<AudioManager>();
        DontDestroyOnLoad (audioMgr.gameObject);
        audioMgr.Init();

        MissionManager mgr = new GameObject("MissionManager").AddComponent<MissionManager>();
        DontDestroyOnLoad(mgr.gameObject);
        mgr.Init();

        ItemMgr itemMgr = new GameObject("ItemMgr").AddComponent<ItemMgr>();
        DontDestroyOnLoad(itemMgr.gameObject);
        itemMgr.Init();

        TimeSpaceMgr timeSpaceMgr = new GameObject("TimeSpaceMgr").AddComponent<TimeSpaceMgr>();
        DontDestroyOnLoad(timeSpaceMgr.gameObject);
        timeSpaceMgr.Init();

        MallManager mallMgr = new GameObject("MallManager").AddComponent<MallManager>();
        DontDestroyOnLoad(mallMgr.gameObject);
        mallMgr.Init();

        LotteryManager lotteryMgr = new GameObject("LotteryManager").AddComponent<LotteryManager>();
        DontDestroyOnLoad(lotteryMgr.gameObject);
        lotteryMgr.Init();

        WindLevelInfo windLvInfo = new GameObject("WindLevelInfo").AddComponent<WindLevelInfo>();
        DontDestroyOnLoad(windLvInfo.gameObject);
        windLvInfo.Init();

        ActivityManager actMgr = new GameObject("ActivityManager").AddComponent<ActivityManager>();
        DontDestroyOnLoad(actMgr.gameObject);
        actMgr.Init();

        DoorPlateManager doormgr = new GameObject("DoorPlateManager").AddComponent<DoorPlateManager>();
        DontDestroyOnLoad(doormgr.gameObject);
        doormgr.Init();

        ST_ExchangeManager mgrEx = new GameObject("ST_ExchangeManager").AddComponent<ST_ExchangeManager>();
        DontDestroyOnLoad(mgrEx.gameObject);
        mgrEx.Init();

        ExchangeFightDataMgr excFightMgr = new GameObject("ExchangeFightDataMgr").AddComponent<ExchangeFightDataMgr>();
        DontDestroyOnLoad(excFightMgr.gameObject);
        excFightMgr.Init();

        FightClubDataMgr fcMgr = new GameObject("FightClubScriptMgr").AddComponent<FightClubDataMgr>();
        DontDestroyOnLoad(fcMgr.gameObject);
        fcMgr.Init();

        // FunctionOpen is added to this holder's own object rather than to a new one, so it lives
        // and dies with the holder.
        FunctionOpen foInstance = gameObject.AddComponent<FunctionOpen>();
        foInstance.Init();

        // These four are only created and kept across scenes, with no Init call here.
        TextureMgr texMgr = new GameObject("TextureMgr").AddComponent<TextureMgr>();
        DontDestroyOnLoad(texMgr.gameObject);

        BattleMgr battleMgr = new GameObject("BattleMgr").AddComponent<BattleMgr>();
        DontDestroyOnLoad(battleMgr.gameObject);

        LBattleMgr lMgr = new GameObject("LBattleMgr").AddComponent<LBattleMgr>();
        DontDestroyOnLoad(lMgr.gameObject);

        AutoHPPPTool aTool = new GameObject("AutoHPPPTool").AddComponent<AutoHPPPTool>();
        DontDestroyOnLoad(aTool.gameObject);

        NamiCaveDailyBattle.Init();

        FruitLandMgr flMgr = new GameObject("FruitLandMgr").AddComponent<FruitLandMgr>();
        DontDestroyOnLoad(flMgr.gameObject);
        flMgr.Init();

        // The holder must sit under a MapManager in the hierarchy; otherwise map is null and the
        // next call throws.
        MapManager map = GetComponentInParent<MapManager>();

        //all state aera mgr init start here
        map.SetAreaChangeCB(AreaEventMgr.OnChange);

        // Every step event raises the save's counter; it is removed again in OnDestroy.
        EventManager.AddEventListener("MOE_PLAYER_STEP", AfterMoveOneStep);
    }

    public static bool IsSameExcelVer(string ver)
    {
        // A missing or empty version counts as a match.
        if (string.IsNullOrEmpty(ver))
            return true;

        return ver == Instance.excelVer.ToString();
    }

    public static bool IsVersion2()
    {
        return Instance.excelVer == 2;
    }

    void AfterMoveOneStep(object sender, InfoEventArgs info)
    {
        // The counter is kept in the current save data, so progress toward the next 100 survives
        // between sessions as far as that data is saved.
        DataManager.I.currData.stepCounter100++;
        if(DataManager.I.currData.stepCounter100 >= 100)
        {
            DataManager.I.currData.stepCounter100 -= 100;
            // With the counter at 99, one more step reaches 100, the counter drops back to 0, and
            // slot 0 gets CalFeedExp(20); an empty slot 0 just loses that reward.
            PokemonData p = DataManager.I.currData.GetPokemon(0);
            if (p != null)
            {
                p.CalFeedExp(20);
            }
        }
    }

    void OnDestroy()
    {
        EventManager.RemoveEventListener("MOE_PLAYER_STEP", AfterMoveOneStep);
    }
}
