/*
 * Builds one Mission per row of the mission table, choosing a script subclass by id, links parents
 * and children, lays saved records over defaults and writes the merged records back to the save.
 * Params from map objects, NPCs and task zones all arrive through SendParam, which marks the
 * target mission as storying before it handles the param. NPC head marks live in a key-to-sign map
 * that LoadSigns rebuilds from mission states and SetSign changes, and LateUpdate matches it
 * against each NPC's children every frame. Init must run first, since the lookups read the table
 * and lists it fills.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates each mission of the mission table (the script class of its id, or a plain Mission),
/// keeps their save records, and routes mission params to them.
/// </summary>
public class MissionManager : MonoSingleton<MissionManager>
{
    /// <summary>
    /// Prefix of a sign child's name; the rest is the sign's enum name, which is how LateUpdate
    /// tells which mark an NPC already carries.
    /// </summary>
    private const string SignName = "TaskSign_";

    private MissionDataMgr table;
    private readonly List<Mission> missions = new List<Mission>();
    /// <summary>
    /// Id to mission for GetMission; with a duplicate id in the table the later row wins here,
    /// while both rows stay in missions.
    /// </summary>
    private readonly Dictionary<int, Mission> byId = new Dictionary<int, Mission>();
    /// <summary>
    /// NPC name key to the mark it should show; one mark per NPC, and the last write wins.
    /// </summary>
    private readonly Dictionary<string, TaskSignType> signs = new Dictionary<string, TaskSignType>();

    public void Init()
    {
        // Claims the singleton slot for this component, so Instance returns it even if another one
        // exists in the scene.
        _instance = this;
        table = Resources.Load<MissionDataMgr>("MissionDataMgr");
        missions.Clear();
        byId.Clear();
        // The first pass builds every mission and fills byId, so the second pass can resolve child
        // ids that point at rows later in the table.
        foreach (MissionDataInDB row in table.database)
        {
            Mission m = Create(row.hashId);
            m.database = row;
            missions.Add(m);
            byId[row.hashId] = m;
        }
        foreach (Mission m in missions)
        {
            // Child ids with no mission are skipped; a child listed by two parents ends up with
            // the later parent.
            foreach (int id in m.database.childs)
            {
                Mission child = GetMission(id);
                if (child != null)
                {
                    m.childs.Add(child);
                    child.parent = m;
                }
            }
        }

        List<MissionData> saved = DataManager.I.currData.missions;
        foreach (Mission m in missions)
        {
            // Defaults first, then the saved record on top, so a mission missing from the save
            // keeps its defaults.
            m.SetUpDefaultData();
            MissionData md = saved.Find(d => d.hashId == m.hashId);
            if (md != null)
            {
                m.LoadData(md);
            }
        }
        // Rewrites the save list from the missions: new missions gain a record, and records whose
        // id is no longer in the table drop out.
        UpdateRecords();
        // Runs after loading so the marks follow the saved states.
        LoadSigns();

        if (MapManager.Instance != null)
        {
            // Task zones on the map hand their mission ids to OnTaskZone.
            MapManager.Instance.taskEventDataCB = OnTaskZone;
        }
    }

    /// <summary>
    /// Ids with a script class get that subclass, some of them set up through Init with fixed
    /// arguments; any other id gets a plain Mission driven by its table row alone.
    /// </summary>
    private static Mission Create(int id)
    {
        switch (id)
        {
            case 2101: return new Mission_M_1_1();
            case 2102: return new Mission_M_1_2();
            case 2103: return new Mission_M_2_1();
            case 2104: return new Mission_M_2_2();
            case 2105: return new Mission_M_3_1();
            case 2106: return new Mission_M_4_1();
            case 2107: return new Mission_M_4_2();
            case 2108: return new Mission_M_5_1();
            case 2109: return new Mission_M_6_1();
            case 2110: return new Mission_M_6_2();
            case 2111: return new Mission_M_7_1();
            case 2112: return new Mission_M_8_1();
            case 2113: return new Mission_M_9_1();
            case 2114: return new Mission_M_10_1();
            case 2115: return new Mission_M_11_1();
            case 2116: return new Mission_M_12_1();
            case 2117: return new Mission_M_13_1();
            case 2118: return new Mission_M_14_1();
            case 2119: return new Mission_M_15_1();
            case 2120: return new Mission_M_16_1();
            case 2121: return new Mission_M_16_2();
            case 2122: return new Mission_M_17_1();
            case 2123: return new Mission_M_17_2();
            case 2124: return new Mission_M_17_3();
            case 2125: return new Mission_M_18_1();
            case 2126: return new Mission_M_19_1();
            case 2127: return new Mission_M_20_1();
            case 2128: return new Mission_dx1_1_1();
            case 2129: return new Mission_dx1_2_1();
            case 2130: return new Mission_dx1_2_2();
            case 2131: return new Mission_2_1_1();
            case 2132: return new Mission_2_1_2();
            case 2133: return new Mission_2_2_1();
            case 2134: return new Mission_2_3_1();
            case 2135: return new Mission_2_4_1();
            case 2136: return new Mission_2_5_1();
            case 2137: return new Mission_2_6_1();
            case 2138: return new Mission_2_7_1();
            case 2139: return new Mission_road1_M_1_1();
            case 2140: return new Mission_road1_M_1_2();
            case 2141: return new Mission_road1_M_1_3();
            case 2142: return new Mission_road1_M_1_4();
            case 2143: return new Mission_road1_M_2_1();
            case 2144: return new Mission_road1_M_3_1();
            case 2145: return new Mission_3_M_1_1();
            case 2146: return new Mission_3_M_2_1();
            case 2147: return new Mission_road2_M_1_1();
            case 2148: return new Mission_4_M_0_1();
            case 2149: return new Mission_4_M_1_1();
            case 2150: return new Mission_4_M_2_1();
            case 2151: return new Mission_4_M_3_1();
            case 2152: return new Mission_4_M_4_1();
            case 2153: return new Mission_4_M_5_1();
            case 2154: return new Mission_5_M_1_1();
            case 2155: return new Mission_5_M_2_1();
            case 2156: return new Mission_5_M_3_1();
            case 2157: return new Mission_5_M_4_1();
            case 2158: return new Mission_5_M_5_1();
            case 2159: return new Mission_5_M_6_1();
            case 2160: return new Mission_5_M_7_1();
            case 2161: return new Mission_M_End();
            case 30001:
                {
                    Mission_1_S_1_1 m = new Mission_1_S_1_1();
                    m.Init(10020);
                    return m;
                }
            case 30002: return new Mission_1_S_1_2();
            case 30003:
                {
                    Mission_1_S_1_3 m = new Mission_1_S_1_3();
                    m.Init(10070);
                    return m;
                }
            case 30005:
                {
                    Mission_1_S_2_1 m = new Mission_1_S_2_1();
                    m.Init(10021, 10030, 5, 5);
                    return m;
                }
            case 30006:
                {
                    Mission_1_S_2_2 m = new Mission_1_S_2_2();
                    m.Init(10021, 10030, 5, 5);
                    return m;
                }
            case 30007: return new Mission_1_S_2_3();
            case 30010: return new Mission_2_S_1_1();
            case 30020: return new Mission_4_S_1_1();
            case 30050: return new Mission_dx1_S_1_1();
            case 30051: return new Mission_dx1_S_1_2();
            case 30052: return new Mission_dx1_S_1_3();
            case 30055: return new Mission_dx1_S_2_1();
            case 30105:
                {
                    Mission_3_S_2_1 m = new Mission_3_S_2_1();
                    m.Init(10040, 8);
                    return m;
                }
            case 30106:
                {
                    Mission_3_S_2_2 m = new Mission_3_S_2_2();
                    m.Init(8);
                    return m;
                }
            case 30107: return new Mission_3_S_2_3();
            case 30400:
                {
                    Mission_R2_S_1_1 m = new Mission_R2_S_1_1();
                    m.Init(10043);
                    return m;
                }
            case 30401: return new Mission_R2_S_1_2();
            case 30500: return new Mission_5_S_2_1();
        }
        return new Mission();
    }

    /// <summary>
    /// Null for an id that is not in the table.
    /// </summary>
    public Mission GetMission(int hashId)
    {
        Mission m;
        return byId.TryGetValue(hashId, out m) ? m : null;
    }

    public List<Mission> GetMissions(MainType type, bool showInPanelOnly)
    {
        // Example: Side with showInPanelOnly true keeps the side missions whose showInPanel is
        // set; with false, every side mission, in table order.
        return missions.FindAll(m => m.mainType == type && (!showInPanelOnly || m.showInPanel));
    }

    public void SendParam(MissionParam mp)
    {
        Mission m = GetMission(mp.hashId);
        if (m == null)
        {
            // Unknown ids are logged and dropped, and no mission is marked storying.
            Debug.LogWarning("[Error] no mission " + mp.hashId);
            return;
        }
        // Set before HandleParam so the handling mission is already Mission.storying while it
        // runs.
        SetStoryingMission(m);
        m.HandleParam(mp);
    }

    public void SetStoryingMission(Mission mission)
    {
        Mission.storying = mission;
    }

    public StoryBattle GetStoryBattle(int missionId)
    {
        // The first story battle row for the mission, or null.
        return table.storyBattles.Find(b => b.missionId == missionId);
    }

    public MissionAward GetAward(int awardId)
    {
        return table.awards.Find(a => a.hashId == awardId);
    }

    public void ApplyAwards(int awardId, int amount)
    {
        // an item id (gold 4001, exp 4002, diamonds 4003, other items): into the purse or the bag
        ItemMgr.Instance.GetItem(awardId).ApplyUsingInLottery(amount);
    }

    public bool CollectItem(int itemId)
    {
        bool complete = false;
        // Every active mission gets the item counted, even after one has reported completion;
        // UpdateItemAmount is called only for states from UnLocked up to but not including
        // Finished. Returns true if any of them reported true.
        foreach (Mission m in missions)
        {
            if (m.state >= Mission.UnLocked && m.state < Mission.Finished && m.UpdateItemAmount(itemId))
            {
                complete = true;
            }
        }
        return complete;
    }

    public void UpdateRecords()
    {
        // Replaces the save list with fresh records in table order.
        DataManager.I.currData.missions = missions.ConvertAll(m => m.GetData());
    }

    public static void UpdateSaveRecords()
    {
        // Reads _instance rather than Instance, so a call before the manager exists or before Init
        // does nothing and creates no object.
        if (_instance != null && _instance.table != null)
        {
            _instance.UpdateRecords();
        }
    }

    private bool OnTaskZone(List<int> ids)
    {
        if (ids == null)
        {
            return false;
        }
        // A null list, or ids of missions that are unknown, locked or finished, send nothing; the
        // result is true if at least one param went out.
        bool sent = false;
        foreach (int id in ids)
        {
            Mission m = GetMission(id);
            if (m != null && m.state >= Mission.UnLocked && m.state < Mission.Finished)
            {
                // Each active mission in the list gets its own param, so one zone can drive
                // several missions in one call.
                SendParam(new MissionParam() { hashId = id });
                sent = true;
            }
        }
        return sent;
    }

    public void SetSign(string npcKey, TaskSignType sign)
    {
        // Takes effect in the next LateUpdate, which swaps the shown mark.
        signs[npcKey] = sign;
    }

    private void LoadSigns()
    {
        // Rebuilt from scratch, so marks set earlier through SetSign give way to what the mission
        // states give.
        signs.Clear();
        foreach (Mission m in missions)
        {
            MissionDataInDB db = m.database;
            // Lists in state order: for state s, counting from UnLocked, the loop takes list s -
            // 1.
            List<NPCPairTaskSign>[] byState = { db.setNPCSignWhenUnLocked, db.setNPCSignWhenPickUped, db.setNPCSignWhenFinished, db.setNPCSignWhenAwarded };
            // Replays each list from UnLocked up to the mission's state, capped at Awarded, so a
            // later state's mark overrides an earlier one for the same NPC; a mission two states
            // past UnLocked applies the first three lists, a locked one applies none. Missions
            // later in the table override earlier ones.
            for (int s = Mission.UnLocked; s <= m.state && s <= Mission.Awarded; s++)
            {
                foreach (NPCPairTaskSign pair in byState[s - 1])
                {
                    signs[pair.npcKey] = pair.sign;
                }
            }
        }
    }

    void LateUpdate()
    {
        // Nothing to place without marks or a map.
        if (signs.Count == 0 || MapManager.Instance == null)
        {
            return;
        }
        foreach (KeyValuePair<string, TaskSignType> pair in signs)
        {
            NPCBase npc = RoleManager.Instance.GetNPCByNameKey(pair.Key);
            if (npc == null)
            {
                // NPCs not in the scene are skipped; their entry stays in the map and is tried
                // again next frame.
                continue;
            }
            Transform shown = null;
            // If several sign children exist, the last one found is the one compared and replaced.
            foreach (Transform child in npc.transform)
            {
                if (child.name.StartsWith(SignName))
                {
                    shown = child;
                }
            }
            string name = SignName + pair.Value;
            if (shown != null && shown.name == name)
            {
                // Already showing the right mark, so this per-frame loop leaves it alone.
                continue;
            }
            if (shown != null)
            {
                Destroy(shown.gameObject);
            }
            // When GetTaskSign gives null the NPC is left without a mark after the old one goes,
            // and the next frame tries again.
            Transform sign = MapManager.Instance.GetTaskSign(pair.Value);
            if (sign != null)
            {
                sign.name = name;
                sign.SetParent(npc.transform, false);
                // Sits at the role's height above the NPC's origin; SetParent with false keeps the
                // local values, so this is in the NPC's own space.
                sign.localPosition = new Vector3(0f, npc.GetRoleHeight(), 0f);
            }
        }
    }
}
