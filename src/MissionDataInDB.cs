/*
 * Serializable static configuration for one quest, read through Mission's properties and by its
 * SetState. It groups identity and start values, dialog ids, localization keys and icons, the goal
 * settings for the defeat, collect, talk and fight checks, the hide rules, and four sets of lists
 * that SetState applies when the quest enters UnLocked, PickUped, Finished or Awarded. It also
 * validates the counting goals and grants the listed rewards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 靜態資料
/// </summary>
[System.Serializable]
public class MissionDataInDB
{
    /// <summary>
    /// Main or Side decides whether a finished top-level quest fires mainEnd or sideEnd, and only
    /// Main quests chain to the next id.
    /// </summary>
    public MainType mainType;
    public int hashId;

    /// <summary>
    /// 加载状态设置
    /// </summary>
    public Mission.State defaultState;

    /// <summary>
    /// Reads the first entry of pickUpDialogIds, and -1 when the list is empty.
    /// </summary>
    public int pickUpDialogId { 
        get {
            if (0 == pickUpDialogIds.Count)
            {
                return -1;
            }
            return pickUpDialogIds[0];
        } 
    }

    public List<int> pickUpDialogIds = new List<int>();
    public int undoneDialogId;
    public int failureDialogId;
    public int successDialogId;
    /// <summary>
    /// Each state has its own list of each kind; SetState applies only the lists of the state just
    /// entered and never re-enters a state the quest already holds or has passed.
    /// </summary>
    public List<IdPairState> setMissionStateWhenUnLocked = new List<IdPairState>();
    public List<IdPairState> setMissionStateWhenPickUped = new List<IdPairState>();
    public List<IdPairState> setMissionStateWhenFinished = new List<IdPairState>();
    public List<IdPairState> setMissionStateWhenAwarded = new List<IdPairState>();
    public List<NPCPairTaskSign> setNPCSignWhenUnLocked = new List<NPCPairTaskSign>();
    public List<NPCPairTaskSign> setNPCSignWhenPickUped = new List<NPCPairTaskSign>();
    public List<NPCPairTaskSign> setNPCSignWhenFinished = new List<NPCPairTaskSign>();
    public List<NPCPairTaskSign> setNPCSignWhenAwarded = new List<NPCPairTaskSign>();
    public List<MapPairArea> showItemsInMapWhenUnLocked = new List<MapPairArea>();
    public List<MapPairArea> showItemsInMapWhenPickUped = new List<MapPairArea>();
    public List<MapPairArea> showItemsInMapWhenFinished = new List<MapPairArea>();
    public List<MapPairArea> showItemsInMapWhenAwarded = new List<MapPairArea>();
    /// <summary>
    /// 任务加载时设置 与 NPC 相关的配置
    /// </summary>
    public List<NPCPairLoadData> setNPCLoadDataWhenUnLocked = new List<NPCPairLoadData>();
    public List<NPCPairLoadData> setNPCLoadDataWhenPickUped = new List<NPCPairLoadData>();
    public List<NPCPairLoadData> setNPCLoadDataWhenFinished = new List<NPCPairLoadData>();
    public List<NPCPairLoadData> setNPCLoadDataWhenAwarded = new List<NPCPairLoadData>();

    public List<MissionPairTarget> setMissionTargetInPanelWhenUnLocked = new List<MissionPairTarget>();
    public List<MissionPairTarget> setMissionTargetInPanelWhenPickUped = new List<MissionPairTarget>();
    public List<MissionPairTarget> setMissionTargetInPanelWhenFinished = new List<MissionPairTarget>();
    public List<MissionPairTarget> setMissionTargetInPanelWhenAwarded = new List<MissionPairTarget>();

    /// <summary>
    /// Only Finished hides NPCs; no other state has a list of this kind.
    /// </summary>
    public List<BlockNPCData> hideNPCWhenFinished = new List<BlockNPCData>();

    /// <summary>
    /// 任务显示标题
    /// </summary>
    public string titleKey;
    /// <summary>
    /// 任务描述
    /// </summary>
    public string targetKey;
    /// <summary>
    /// 接取任务的描述
    /// </summary>
    public string pickUpKey;
    /// <summary>
    /// 完成任务的描述
    /// </summary>
    public string finishKey;

    /// <summary>
    /// 接取任务地点的描述
    /// </summary>
    public string pickUpSiteKey;
    public string finishSiteKey;

    /// <summary>
    /// 当前状态下, 任务栏目标图标路径
    /// </summary>
    public string targetIcon;
    /// <summary>
    /// 接取任务的图标路径
    /// </summary>
    public string pickUpIcon;
    public string finishIcon;

    /// <summary>
    /// 和NPC沟通 或 打败对战精灵 捕捉精灵 收集物品...
    /// </summary>
    public FuncType funcType;
    /// <summary>
    /// 对话 触发类型任务使用
    /// 触发对话的NPC名称key
    /// </summary>
    public string funcNpcKey;
    /// <summary>
    /// 对话 触发类型任务使用
    /// 触发对话的对话id
    /// </summary>
    public int funcDialogId;
    /// <summary>
    /// StartHideStoryBattle refuses to run when this equals the quest's own hashId.
    /// </summary>
    public int funcMissionId;

    /// <summary>
    /// 是否为隐藏任务
    /// </summary>
    public bool isHideTask;
    /// <summary>
    /// 不再隐藏需要的条件
    /// </summary>
    public NotHideType notHideType;
    /// <summary>
    /// 第一个出战精灵hashId
    /// </summary>
    public int needFirstPkmInBag;
    /// <summary>
    /// Used by the TalkManyTimes rule; zero or less keeps the quest hidden.
    /// </summary>
    public int needTalkTimes;
    /// <summary>
    /// Used by the AboveLevel rule; one Pokémon at this level or higher in the party or storage is
    /// enough.
    /// </summary>
    public int needPkmLevel;
    /// <summary>
    /// 完成指定任务的id
    /// </summary>
    public int needFinishTask;
    /// <summary>
    /// 大任务时用到
    /// </summary>
    public int defaultMaxStep = 1;
    /// <summary>
    /// 初始步骤
    /// </summary>
    public int defaultStep;
    /// <summary>
    /// 默认的面板任务目标
    /// </summary>
    public int defaultTargetInPanel;

    /// <summary>
    /// 任务成功奖励id
    /// </summary>
    public List<int> awards = new List<int>();
    /// <summary>
    /// Parallel to awards: amounts[i] is the count for awards[i], so both lists need the same
    /// length.
    /// </summary>
    public List<int> amounts = new List<int>();

    /// <summary>
    /// 子任务id列表
    /// </summary>
    public List<int> childs = new List<int>();

    /// <summary>
    /// 当完成时强制转换至已领取状态
    /// </summary>
    public bool forceToAwardedWhenFinished = true;

    /// <summary>
    /// 大任务行为会在panel中显示(任务栏),大任务之下的小任务不参考这个变量.
    /// </summary>
    public bool showInPanel = true;

    /// <summary>
    /// 需要击败精灵列表
    /// </summary>
    public List<int> funcPkmList = new List<int>();
    /// <summary>
    /// 需要道具列表
    /// </summary>
    public List<int> funcItemList = new List<int>();
    /// <summary>
    /// 需要数目列表
    /// </summary>
    public List<int> funcNeedAmounts = new List<int>();


    /// <summary>
    /// Gate for UpdatePkmAmount: the type must be DefeatPokemons and both lists must be non-empty
    /// and of equal length, with a length mismatch logged; this lets Mission index both lists by
    /// the same position.
    /// </summary>
    public bool CheckFuncDefeatPkms()
    {
        if (FuncType.DefeatPokemons != funcType)
        {
            return false;
        }
        if (0 == funcPkmList.Count)
        {
            return false;
        }
        if (0 == funcNeedAmounts.Count)
        {
            return false;
        }
        if (funcPkmList.Count != funcNeedAmounts.Count)
        {
            Debug.LogWarning("[Error] 精灵Id列表和数目列表长度不一致");
            return false;
        }
        return true;
    }
    /// <summary>
    /// Same gate for UpdateItemAmount, checked against funcItemList and type CollectItems.
    /// </summary>
    public bool CheckFuncCollectItems()
    {
        if (FuncType.CollectItems != funcType)
        {
            return false;
        }
        if (0 == funcItemList.Count)
        {
            return false;
        }
        if (0 == funcNeedAmounts.Count)
        {
            return false;
        }
        if (funcItemList.Count != funcNeedAmounts.Count)
        {
            Debug.LogWarning("[Error] 物品Id列表和数目列表长度不一致");
            return false;
        }
        return true;
    }

    /// <summary>
    /// 发放全部任务獎勵
    /// </summary>
    public void ApplyAwards()
    {
        // Any exception, such as amounts being shorter than awards, is logged and ends the loop,
        // so rewards after the failing index are not granted.
        try
        {
            for (int i = 0, imax = awards.Count; i < imax; i += 1)
            {
                MissionAward ma = MonoSingleton<MissionManager>.Instance.GetAward(awards[i]);
                if (null == ma)
                {
                    // A reward id the manager cannot resolve is skipped, and the rest still run.
                    continue;
                }
                ma.TryGet(amounts[i]);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
        }
    }
}
