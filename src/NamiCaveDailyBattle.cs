/*
 * Sets up a daily area event. When the player enters area 100 from outside the areaIds set, a
 * timestamp is fetched over the network. If no refresh has been stored yet, or the fetched time
 * has reached the next 8:00 or 18:00 after the stored one, fighting NPCs in those areas whose
 * battle state is Normal are reset to BattleAndGetAwards. The fetched timestamp is then saved in
 * nami_cd. Afterwards the one-time k10098 NPC entrance runs unless its flag is already set. The
 * area-event callback is invoked on every path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NamiCaveDailyBattle
{
    static List<int> _areaIds;
    /// <summary>
    /// Built lazily on first access; both HasEvent and RefreshNPCBattle use it.
    /// </summary>
    static List<int> areaIds
    {
        get
        {
            if (null == _areaIds)
            {
                _areaIds = new List<int>() { 100, 105, 110, 115 };
            }
            return _areaIds;
        }
    }

    static List<int[]> _refreshTimes;
    /// <summary>
    /// Daily refresh points as [h, m, s], in ascending order as FindNextDate requires.
    /// </summary>
    static List<int[]> refreshTimes
    {
        get
        {
            if (null == _refreshTimes)
            {
                _refreshTimes = new List<int[]>();
                _refreshTimes.Add(new int[] { 8, 0, 0 });
                _refreshTimes.Add(new int[] { 18, 0, 0 });
            }
            return _refreshTimes;
        }
    }

    public static void Init()
    {
        // Must run once before the area event can fire; it registers HasEvent as the trigger test
        // and CheckEvent as the handler.
        AreaEventMgr.Add(HasEvent, CheckEvent);
    }

    static void CheckEvent(Action callback)
    {
        // Set by checkNewDay when no timestamp came back; checkEvent reads it to decide whether to
        // show a notice.
        bool failed = false;
        Action checkEvent = delegate ()
        {
            if (DataManager.I.currData.event_k10098)
            {
                // The fetch-failure notice is only shown when the k10098 event has already been
                // done.
                if (failed && UISingleton<UIConfirmationBox>.Instance != null)
                {
                    UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k6162"), null);
                }
                LogicHelper.ExcuteCB(callback);
                return;
            }

            NPCBase npc = RoleManager.Instance.GetNPCByNameKey("k10098");
            if (null == npc)
            {
                LogicHelper.ExcuteCB(callback);
                return;
            }

            // Runs when the NPC finishes walking. It sets the done flag (only when the NPC has
            // load data) and opens a dialog that gives control back when it closes.
            Action completeCB = delegate ()
            {
                npc.SetDirection(RoleDir.left);
                if (null != npc.loadData)
                {
                    npc.loadData.loadState = LoadState.LoadAndActive;
                    npc.loadData.dir = RoleDir.left;
                    DataManager.I.currData.event_k10098 = true;
                }
                MonoSingleton<UIDialogMenu>.Instance.Open(40418, new Action(GameUIControl.Instance.AllowControl));
            };

            // Player input is blocked until that dialog's AllowControl callback runs.
            GameUIControl.Instance.NotAllowControl();
            npc.SetRolePoint(98, 24);
            npc.SetDirection(RoleDir.down);

            MoveCtrlNode moveData = new MoveCtrlNode();
            // Walks 8 steps down, then 1 step left, from the starting point set above.
            moveData.moveDatas.Add(new MoveCtrlData(RoleDir.down, 8, 0.1f));
            moveData.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
            npc.gameObject.SetActive(true);
            npc.StartMove(moveData, completeCB);

            // Called right after the walk starts, without waiting for it to finish.
            LogicHelper.ExcuteCB(callback);
        };

        Action<string> checkNewDay = delegate (string str)
        {
            // 以下~表示获取失败
            if (string.IsNullOrEmpty(str))
            {
                failed = true;
                checkEvent();
                return;
            }
            string timeStamp = string.Empty;
            // The first two characters of the response are dropped. A response of 2 characters or
            // fewer leaves timeStamp empty, so no refresh happens.
            if (str.Length > 2)
            {
                timeStamp = str.Substring(2);
            }
            if (!NeedRefreshNPCBattle(timeStamp))
            {
                checkEvent();
                return;
            }
            Debug.LogWarning("[Info] 更新奈美洞穴NPC战斗状态成功！！来自奈美洞穴每日战斗检测");
            RefreshNPCBattle(areaIds);
            checkEvent();
        };
        DateTimeHelper.GetTimeStamp(checkNewDay);
    }

    static bool HasEvent(int from, int to)
    {
        // Fires only on entering area 100 from an area outside the list; moving between the listed
        // areas does not trigger it.
        if (100 != to) return false;
        if (areaIds.Contains(from)) return false;
        if (!areaIds.Contains(to)) return false;

        return true;
    }

    /// <summary>
    /// Two passes. The first gathers parallel lists of fighting NPC name keys and their areas,
    /// matched by index. The second changes only entries still in Normal state, and NPCs without
    /// load data are skipped.
    /// </summary>
    static void RefreshNPCBattle(List<int> areaIds)
    {
        List<string> nameKeys = new List<string>();
        List<GameAreaType> areaTypes = new List<GameAreaType>();
        for (int i = 0, count = areaIds.Count; i < count; ++i)
        {
            GameAreaType areaType = (GameAreaType)areaIds[i];
            List<NPCCData> npcs = RoleManager.Instance.GetNPCCData(MapAreaType.TM_naimei, areaType);
            if (null == npcs)
                continue;

            for (int j = 0, max = npcs.Count; j < max; ++j)
            {
                NPCCData data = npcs[j];
                if (RoleFunType.Fight != data.roleFunType)
                    continue;

                nameKeys.Add(data.nameKey);
                areaTypes.Add(areaType);
            }
        }

        GameData gameData = DataManager.I.currData;
        for (int i = 0, count = nameKeys.Count; i < count; ++i)
        {
            NPCLoadData loadData = gameData.GetNPCLoadData(nameKeys[i], areaTypes[i]);
            if (null == loadData)
                continue;

            if (NPCBattleState.Normal != loadData.battleState)
                continue;

            loadData.battleState = NPCBattleState.BattleAndGetAwards;
        }

        // Lets these three NPCs block again.
        NPCLoadData npcData = gameData.GetNPCLoadData("k10099", GameAreaType.TC_naimeidongxue_dating);
        if (null != npcData) npcData.ignoreBlock = false;
        npcData = gameData.GetNPCLoadData("k10100", GameAreaType.TC_naimeidongxue_dating);
        if (null != npcData) npcData.ignoreBlock = false;
        npcData = gameData.GetNPCLoadData("k10101", GameAreaType.TC_naimeidongxue_dating);
        if (null != npcData) npcData.ignoreBlock = false;
    }

    /// <summary>
    /// Worked case: nami_cd at 12:30 means the next refresh is 18:00. A world time of 17:00 gives
    /// Cross true, so no refresh; 18:05 gives Cross false, so a refresh, and the new stamp is
    /// saved. An empty nami_cd always refreshes.
    /// </summary>
    static bool NeedRefreshNPCBattle(string timeStamp)
    {
        if (string.IsNullOrEmpty(timeStamp))
        {
            Debug.LogWarning("[Error] 获取到的时间戳失败！！来自http请求");
            return false;
        }
        DateTime worldDate = DateTimeHelper.GetWorldDate(timeStamp);
        DateTime gameDataDate = GetGameDataTime();
        bool needRefresh = false;
        if (string.IsNullOrEmpty(DataManager.I.currData.nami_cd))
        {
            needRefresh = true;
        }
        else if (!DateTimeHelper.Cross(worldDate, gameDataDate, refreshTimes))
        {
            needRefresh = true;
        }
        if (!needRefresh)
        {
            Debug.LogWarning("[Info] 世界时间[" + worldDate.ToString() + "], 存档时间[" + gameDataDate.ToString() + "]");
        }
        else
        {
            DataManager.I.currData.nami_cd = timeStamp;
        }
        return needRefresh;
    }

    public static DateTime GetGameDataTime()
    {
        // An empty nami_cd is read as zero ticks, which is the epoch.
        return DateTimeHelper.GetWorldDate(DataManager.I.currData.nami_cd);
    }

    /// <summary>
    /// A save-data upgrade step: it sets nami_cd to empty if it is null and sets k10098's load
    /// state to LoadAndInactive when present.
    /// </summary>
    public static void Upgrade_2_4_6()
    {
        if (DataManager.I.currData.nami_cd == null)
        {
            DataManager.I.currData.nami_cd = string.Empty;
        }
        NPCLoadData npcData = DataManager.I.currData.GetNPCLoadData("k10098", GameAreaType.TC_naimeidongxue_dating);
        if (null != npcData)
        {
            npcData.loadState = LoadState.LoadAndInactive;
        }
    }
}
