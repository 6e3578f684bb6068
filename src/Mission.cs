/*
 * Holds one quest's runtime progress (state, step, panel target and per-goal counters) on top of
 * its static MissionDataInDB record, and moves the quest along the chain Locked, UnLocked,
 * PickUped, Finished, Awarded. SetState is the hub: each advance fires onStateChange, applies the
 * config lists for the new state, then calls AdjustState so a parent quest follows its children.
 * Finishing a child sets the parent's step through SetStep, which can in turn finish the parent.
 * Quests form a tree through childs and parent, and the display helpers pick the child to show
 * through GetTargetInPanel and GetCurrentMission. GetData and LoadData save and restore progress,
 * and the battle helpers feed story fights and their dialogs back into the same state calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
/// <summary>
/// 主畫面中，任務欄所用到的類型
/// </summary>
public class Mission
{
    /// <summary>
    /// 目前任務狀態
    /// </summary>
    public enum State { 
        /// <summary>
        /// Numeric order carries meaning: SetState refuses any value not above the current one, and
        /// checks such as state &gt;= Finished count Awarded as finished too.
        /// </summary>
        Locked = 0,
        UnLocked = 1,
        PickUped = 2,
        Finished = 3,
        Awarded = 4 
    }
    /// <summary>
    /// Integer twins of State, because state is stored as an int; they must keep the enum's values,
    /// since SetUpDefaultData casts defaultState straight to int.
    /// </summary>
    public const int Locked = 0;
    public const int UnLocked = 1;
    public const int PickUped = 2;
    public const int Finished = 3;
    public const int Awarded = 4;

    /// <summary>
    /// id, 狀態改變前, 狀態改變後
    /// </summary>
    public static Action<int, int, int> onStateChange;
    /// <summary>
    /// 完成一個主要大任务(有子任务的任务) 拉回標題
    /// </summary>
    public static Action mainEnd;
    /// <summary>
    /// 完成一個次要大任务(有子任务的任务) 拉回標題
    /// </summary>
    public static Action sideEnd;

    /// <summary>
    /// Static, so at most one quest across all instances is marked as running its story; SetState
    /// clears it when that quest reaches Finished or Awarded, and the battle helpers clear it when
    /// a fight ends.
    /// </summary>
    public static Mission storying = null;

    /// <summary>
    /// 子任务列表
    /// </summary>
    public List<Mission> childs = new List<Mission>();
    /// <summary>
    /// 主要類型
    /// </summary>
    public MainType mainType
    {
        get
        {
            // Every config-backed property here follows this pattern: with no database it returns
            // a neutral fallback (Unknown, -1, false, None or a new empty list) instead of
            // throwing.
            if (null == database)
            {
                return MainType.Unknown;
            }
            return database.mainType;
        }
    }
    /// <summary>
    /// 完成後直接轉換成<see cref="State.Awarded"/>狀態
    /// </summary>
    protected bool immediately 
    {
        get
        {
            if (null == database)
            {
                // Unlike the other fallbacks this one is true, so a quest without a config goes
                // straight from Finished to Awarded inside SetState.
                return true;
            }
            return database.forceToAwardedWhenFinished;
        }
    }

    /// <summary>
    /// 可作為唯一辨識碼
    /// </summary>
    public int hashId
    {
        get
        {
            if (null == database)
            {
                // With -1 here, LoadData ignores any saved record whose hashId is not -1.
                return -1;
            }
            return database.hashId;
        }
    }

    /// <summary>
    /// 目前步驟
    /// </summary>
    private int step;
    /// <summary>
    /// 任務狀態
    /// </summary>
    public int state { get; set; }
    /// <summary>
    /// 任務目標id
    /// </summary>
    public int target { get; set; }

    /// <summary>
    /// Counted by UpdateDialogTimes and read only by the TalkManyTimes check in ShowInDialogUI;
    /// SetUpDefaultData zeroes it and GetData does not include it.
    /// </summary>
    private int curTalkTimes;
    /// <summary>
    /// 各項 任務功能 的 現在數目
    /// </summary>
    private List<int> funcCurrAmounts = new List<int>();

    /// <summary>
    /// 取任務對話ids
    /// </summary>
    protected List<int> pickUpDialogIds
    {
        get
        {
            if (null == database)
            {
                return new List<int>();
            }
            return database.pickUpDialogIds;
        }
    }
    /// <summary>
    /// 取任務對話id
    /// </summary>
    protected int pickUpDialogId
    {
        get
        {
            if (null == database)
            {
                return -1;
            }
            return database.pickUpDialogId;
        }
    }
    /// <summary>
    /// 取任務未完成對話id
    /// </summary>
    protected int undoneDialogId
    {
        get
        {
            if (null == database)
            {
                return -1;
            }
            return database.undoneDialogId;
        }
    }
    /// <summary>
    /// 取任務失敗對話id
    /// </summary>
    protected int failureDialogId
    {
        get
        {
            if (null == database)
            {
                return -1;
            }
            return database.failureDialogId;
        }
    }
    /// <summary>
    /// 取完成任務對話id
    /// </summary>
    protected int successDialogId
    {
        get
        {
            if (null == database)
            {
                return -1;
            }
            return database.successDialogId;
        }
    }

    /// <summary>
    /// 接取任務時, 更改的任務狀態
    /// </summary>
    /// <returns></returns>
    protected List<IdPairState> whenPickUped
    {
        get
        {
            if (null == database)
            {
                return new List<IdPairState>();
            }
            return database.setMissionStateWhenPickUped;
        }
    }
    /// <summary>
    /// 完成任務時, 更改的任務狀態
    /// </summary>
    /// <returns></returns>
    protected List<IdPairState> whenFinished
    {
        get
        {
            if (null == database)
            {
                return new List<IdPairState>();
            }
            return database.setMissionStateWhenFinished;
        }
    }

    /// <summary>
    /// 任務獎勵列表
    /// </summary>
    /// <returns></returns>
    public List<int> awards
    {
        get
        {
            if (null == database)
            {
                return new List<int>();
            }
            return database.awards;
        }
    }
    /// <summary>
    /// 任務獎勵數目列表
    /// </summary>
    /// <returns></returns>
    public List<int> awardsAmount
    {
        get
        {
            if (null == database)
            {
                return new List<int>();
            }
            return database.amounts;
        }
    }

    /// <summary>
    /// 大任务是否要顯示在任務欄,小任务不參考此屬性
    /// </summary>
    public bool showInPanel
    {
        get
        {
            if(null == database)
            {
                return false;
            }
            return database.showInPanel;
        }
    }
    /// <summary>
    /// 任務執行功能, 
    /// </summary>
    public FuncType funcType
    {
        get
        {
            if (null == database)
            {
                return FuncType.None;
            }
            return database.funcType;
        }
    }
    /// <summary>
    /// 条件自动隐藏类型
    /// </summary>
    public NotHideType notHideType
    {
        get
        {
            if (null == database)
            {
                return NotHideType.None;
            }
            return database.notHideType;
        }
    }
    /// <summary>
    /// 抓取加载前的静态配置
    /// </summary>
    public MissionDataInDB database { get; set; }
    /// <summary>
    /// 大任务(由小任务构成的的主任务)
    /// </summary>
    public Mission parent { get; set; }

    /// <summary>
    /// 重设專注任務
    /// </summary>
    protected void ResetStorying()
    {
        // Clears both the manager's record and the static field, so neither side keeps pointing at
        // this quest.
        MonoSingleton<MissionManager>.Instance.SetStoryingMission(null);
        storying = null;
    }

    /// <summary>
    /// 检查任务列表隐藏 经传送后触发的对话
    /// </summary>
    /// <param name="npcKey">Name key.</param>
    /// <param name="dialogId">Dialog identifier.</param>
    public bool CheckHideTaskDialog(string npcKey, out int dialogId)
    {
        // Set to -1 first so every false return leaves a defined value.
        dialogId = -1;
        if (null == database)
        {
            return false;
        }
        if (string.IsNullOrEmpty(npcKey))
        {
            return false;
        }
        // Passes only for a hidden quest of type TalkToNPC whose funcNpcKey equals npcKey exactly;
        // the dialog handed back is the quest's funcDialogId.
        if (false == database.isHideTask)
        {
            return false;
        }
        if (FuncType.TalkToNPC != database.funcType)
        {
            return false;
        }
        if (database.funcNpcKey != npcKey)
        {
            return false;
        }
        dialogId = database.funcDialogId;
        return true;
    }

    /// <summary>
    /// 聽取擊敗精靈的消息
    /// </summary>
    /// <returns><c>true</c>, if pkm amount was updated, <c>false</c> otherwise.</returns>
    /// <param name="pkmId">Pkm identifier.</param>
    public bool UpdatePkmAmount(int pkmId)
    {
        if (null == database)
        {
            return false;
        }
        // CheckFuncDefeatPkms also rejects empty or mismatched lists, which guarantees below that
        // funcPkmList and funcNeedAmounts have the same length.
        if (false == database.CheckFuncDefeatPkms())
        {
            return false;
        }
        // Counters are created lazily, one zero per listed Pokémon, on the first report after a
        // reset; the list is shared with UpdateItemAmount, but funcType lets only one of the two
        // get this far.
        if (0 == funcCurrAmounts.Count)
        {
            for (int i = 0, imax = database.funcPkmList.Count; i < imax; i += 1)
            {
                funcCurrAmounts.Add(0);
            }
        }
        for (int i = 0, imax = database.funcPkmList.Count; i < imax; i += 1)
        {
            // Only the first slot with a matching id is counted, so an id listed twice fills only
            // its first slot; an id not in the list changes nothing but still runs the completion
            // check.
            if (pkmId == database.funcPkmList[i])
            {
                funcCurrAmounts[i] += 1;
                break;
            }
        }
        // The result says whether every required count is met, not whether this call changed
        // anything. Example: funcPkmList [7, 9] with needs [2, 1]; after reports 7, 9, 7 the
        // counters are [2, 1] and it returns true, while after 7, 9 they are [1, 1] and it returns
        // false.
        bool completed = true;
        for (int i = 0, imax = database.funcNeedAmounts.Count; i < imax; i += 1)
        {
            if (database.funcNeedAmounts[i] > funcCurrAmounts[i])
            {
                completed = false;
                break;
            }
        }
        return completed;
    }
    /// <summary>
    /// 聽取物品數目更改的消息
    /// </summary>
    /// <returns><c>true</c>, if item amount was updated, <c>false</c> otherwise.</returns>
    /// <param name="itemId">物品id</param>
    public bool UpdateItemAmount(int itemId)
    {
        if (null == database)
        {
            return false;
        }
        if (false == database.CheckFuncCollectItems())
        {
            return false;
        }
        if (0 == funcCurrAmounts.Count)
        {
            for (int i = 0, imax = database.funcItemList.Count; i < imax; i += 1)
            {
                funcCurrAmounts.Add(0);
            }
        }
        // Same flow as UpdatePkmAmount, keyed on funcItemList: each call counts one unit for the
        // first matching item, however many of that item were actually gained.
        for (int i = 0, imax = database.funcItemList.Count; i < imax; i += 1)
        {
            if (itemId == database.funcItemList[i])
            {
                funcCurrAmounts[i] += 1;
                break;
            }
        }
        bool completed = true;
        for (int i = 0, imax = database.funcNeedAmounts.Count; i < imax; i += 1)
        {
            if (database.funcNeedAmounts[i] > funcCurrAmounts[i])
            {
                completed = false;
                break;
            }
        }
        return completed;
    }

    /// <summary>
    /// 更新对话次数
    /// </summary>
    public void UpdateDialogTimes()
    {
        curTalkTimes += 1;
    }
    /// <summary>
    /// 自動隱藏的任務在任務欄是否需要顯示出來
    /// </summary>
    /// <returns></returns>
    public bool ShowInDialogUI()
    {
        if (null == database)
        {
            return false;
        }
        // A quest that is not hidden always shows; a hidden one shows only while its notHideType
        // condition holds, and None or any unhandled type falls through to false.
        if (false == database.isHideTask)
        {
            return true;
        }
        switch (database.notHideType)
        {
            // Compares the hashId of the first Pokémon in the party with needFirstPkmInBag; an
            // empty or null party gives false.
            case NotHideType.SetFirstPokemon:
                {
                    List<PokemonData> lst = DataManager.I.currData.pokemons;
                    if (null != lst)
                    {
                        if (lst.Count > 0)
                        {
                            return lst[0].hashId == database.needFirstPkmInBag;
                        }
                    }
                }
                break;
            case NotHideType.TalkManyTimes:
                {
                    // A needTalkTimes of zero or less never unhides the quest, rather than
                    // unhiding it at once.
                    if (database.needTalkTimes > 0)
                    {
                        return curTalkTimes >= database.needTalkTimes;
                    }
                }
                break;
            case NotHideType.AboveLevel:
                {
                    // Searches the party first, then storage, for any Pokémon at or above
                    // needPkmLevel; with needPkmLevel 20, a single level-20 Pokémon anywhere is
                    // enough.
                    List<PokemonData> lst = DataManager.I.currData.pokemons;
                    for (int i = 0, imax = lst.Count; i < imax; i += 1)
                    {
                        if (lst[i].lv >= database.needPkmLevel)
                        {
                            return true;
                        }
                    }
                    lst = DataManager.I.currData.store;
                    for (int i = 0, imax = lst.Count; i < imax; i += 1)
                    {
                        if (lst[i].lv >= database.needPkmLevel)
                        {
                            return true;
                        }
                    }
                }
                break;
            case NotHideType.FinishedMission:
                {
                    Mission needed = MonoSingleton<MissionManager>.Instance.GetMission(database.needFinishTask);
                    if (null != needed)
                    {
                        // Finished and Awarded both count; an id the manager cannot resolve gives
                        // false.
                        return needed.state >= Finished;
                    }
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// Typed wrapper: the NPC is cast with as, so a found NPC of another type reaches npcSetter as
    /// null.
    /// </summary>
    protected void FindNPCInCurrArea<T>(Action<T> npcSetter, string npcKey, Action callback = null, Action timeOut = null) where T : NPCBase { FindNPCInCurrArea(npc => npcSetter(npc as T), npcKey, callback, timeOut); }

    protected void FindNPCInCurrArea(Action<NPCBase> npcSetter, string npcKey, Action callback = null, Action timeOut = null)
    {
        NPCBase result = null;
        // LogicHelper.WaitForTimeOut re-evaluates this predicate until the NPC is found by key or
        // the wait ends; the last lookup stays in result.
        LogicHelper.WaitForTimeOut(delegate() {
            result = RoleManager.Instance.GetNPCByNameKey(npcKey);
            return null != result;
        }, 0.5f, delegate(bool isTimeOut) {
            // npcSetter runs in both outcomes, so it receives null when the NPC never appeared;
            // timeOut then runs before callback, and callback runs either way.
            if (null != npcSetter)
            {
                npcSetter(result);
            }
            if (true == isTimeOut)
            {
                if (null != timeOut)
                {
                    timeOut();
                }
            }
            if (null != callback)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// 重設任務至预设状态
    /// </summary>
    public void SetUpDefaultData()
    {
        // Restores the configured start values; the per-goal counters and talk count, which
        // GetData does not save, are cleared as well.
        if (null != database)
        {
            state = (int)database.defaultState;
            step = database.defaultStep;
            target = database.defaultTargetInPanel;
        }
        else
        {
            // Without a config the quest starts Locked at step 0 with target -1, which
            // GetTargetInPanel treats as no target because it looks up only positive ids.
            state = Locked;
            step = 0;
            target = -1;
        }
        funcCurrAmounts.Clear();
        curTalkTimes = 0;
    }
    /// <summary>
    /// 获取主任务下一任务ID
    /// </summary>
    /// <returns>The next main mission identifier.</returns>
    /// <param name="mission_id">Mission identifier.</param>
    protected int GetNextMainMissionId(int mission_id = 0)
    {
        // Only Main quests chain: a non-zero mission_id wins, otherwise the next id is hashId + 1
        // (hashId 1005 yields 1006); every other type yields -1.
        switch (mainType)
        {
            case MainType.Main:
                {
                    if (0 != mission_id)
                    {
                        return mission_id;
                    }
                    return hashId + 1;
                }
        }
        return -1;
    }
    /// <summary>
    /// 設置步骤
    /// </summary>
    /// <param name="val">Value.</param>
    /// <param name="autoToFinishedState">If set to <c>true</c> auto convert state to finished when val catch max step.</param>
    protected void SetStep(int val, bool autoToFinishedState = true)
    {
        // The step is stored before the check, and reaching GetMaxStep finishes the quest through
        // SetState. Example: a top-level quest with three children finishes on SetStep(3).
        step = val;
        if (autoToFinishedState && step >= GetMaxStep())
        {
            SetState(Finished);
        }
    }
    /// <summary>
    /// 需要進行一個步驟
    /// </summary>
    protected void AddStep()
    {
        SetStep(step + 1);
    }

    /// <summary>
    /// 抓取任務对话
    /// </summary>
    /// <param name="type">Type.</param>
    public DialogDataInDB GetDialog(DialogType type)
    {
        return DialogMgr.Instance.GetDialogDataInDB(GetDialogId(type));
    }
    /// <summary>
    /// 返回任務对话id
    /// </summary>
    /// <returns>The dialog identifier.</returns>
    /// <param name="type">Type.</param>
    int GetDialogId(DialogType type)
    {
        // Dialogs come from the first child not yet Awarded, or from this quest when it has no
        // children.
        Mission curr_mission = GetCurrentMission();
        if (null == curr_mission)
        {
            return -1;
        }
        int id = 0;
        switch (type)
        {
            case DialogType.PickUp:
                {
                    id = curr_mission.pickUpDialogId;
                }
                break;
            case DialogType.Undone:
                {
                    id = curr_mission.undoneDialogId;
                }
                break;
            case DialogType.Failure:
                {
                    id = curr_mission.failureDialogId;
                }
                break;
            case DialogType.Success:
                {
                    id = curr_mission.successDialogId;
                }
                break;
        }
        // An id of zero or less means the child has no dialog of that kind, so the parent's own id
        // is used instead; when the current quest is this one there is no fallback and the value
        // is returned as is.
        if (id <= 0)
        {
            if (curr_mission != this)
            {
                switch (type)
                {
                    case DialogType.PickUp:
                        {
                            id = pickUpDialogId;
                        }
                        break;
                    case DialogType.Undone:
                        {
                            id = undoneDialogId;
                        }
                        break;
                    case DialogType.Failure:
                        {
                            id = failureDialogId;
                        }
                        break;
                    case DialogType.Success:
                        {
                            id = successDialogId;
                        }
                        break;
                }
            }
        }
        return id;
    }
    /// <summary>
    /// 是否存在大任务
    /// </summary>
    /// <returns><c>true</c>, if has parent mission was parented, <c>false</c> otherwise.</returns>
    public bool HasParentMission()
    {
        return null != parent;
    }
    /// <summary>
    /// 获取任务标题
    /// </summary>
    /// <returns></returns>
    public virtual string GetTitle()
    {
        // Own title key first, then the parent's, so a child without a title shows its parent's;
        // empty when neither has one.
        if (null != database)
        {
            if (false == string.IsNullOrEmpty(database.titleKey))
            {
                return LocalizationEx.Get(database.titleKey);
            }
        }
        if (null != parent)
        {
            if (null != parent.database)
            {
                if (false == string.IsNullOrEmpty(parent.database.titleKey))
                {
                    return LocalizationEx.Get(parent.database.titleKey);
                }
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// 获取带颜色的标题
    /// </summary>
    /// <returns></returns>
    /// <param name="c"></param>
    public string GetTitle(Color c)
    {
        // Wraps the title in NGUI color markup: [rrggbb] from EncodeColor24 opens the color and
        // [-] closes it.
        return string.Format("[{0}]{1}[-]", NGUIText.EncodeColor24(c), GetTitle());
    }
    /// <summary>
    /// 获取添加下划线的标题
    /// </summary>
    /// <returns></returns>
    public string GetTitleWithUnderLine()
    {
        // NGUI underline markup around the plain title.
        return string.Format("[u]{0}[/u]", GetTitle());
    }
    /// <summary>
    /// 获取带颜色带情况的任务标题
    /// </summary>
    /// <returns></returns>
    /// <param name="c"></param>
    public string GetTitleWithState(Color c)
    {
        // The state suffix gets one color for PickUped and another for every other state; the
        // title itself keeps color c.
        Color stateColor = (PickUped == state ? (Color)new Color32(253, 56, 56, 255) : (Color)new Color32(50, 235, 50, 255));
        StringBuilder sb = new StringBuilder();
        // Produces the colored title followed by the state text in parentheses, in its own color
        // block closed by [-].
        sb.Append(GetTitle(c)).Append("[").Append(NGUIText.EncodeColor(stateColor)).Append("](").Append(GetStateDesc()).Append(")[-]");
        return sb.ToString();
    }
    private string GetStateDesc()
    {
        // Each of the five states maps to its own localization key; a value outside 0 to 4 shows
        // the literal text Error.
        if (state == Locked)
        {
            return Localization.Get("k8209");
        }
        else if (state == UnLocked)
        {
            return Localization.Get("k8210");
        }
        else if (state == PickUped)
        {
            return Localization.Get("k8211");
        }
        else if (state == Finished)
        {
            return Localization.Get("k8212");
        }
        else if (state == Awarded)
        {
            return Localization.Get("k8213");
        }
        return "Error";
    }
    /// <summary>
    /// 获取目标描述信息
    /// </summary>
    /// <returns></returns>
    public virtual string GetTargetDesc()
    {
        // Describes the panel target quest, which need not be this one; empty when it cannot be
        // resolved or has no config.
        Mission target_mission = GetTargetInPanel();
        if (null == target_mission)
        {
            return string.Empty;
        }
        if (null == target_mission.database)
        {
            return string.Empty;
        }
        int max_step = target_mission.GetMaxStep();
        int curr_step = target_mission.GetCurentStep();
        // The progress suffix appears only for multi-step targets: max 3 with 1 finished child
        // gives (1/3), while a single-step target gets none.
        string step_tips = (max_step > 1) ? string.Format("({0}/{1})", curr_step, max_step) : string.Empty;
        return LocalizationEx.Get(new Color32(95, 164, 195, 255), target_mission.database.targetKey, step_tips);
    }
    /// <summary>
    /// 带颜色没有步数的任务带颜色描述
    /// </summary>
    /// <returns>The target desc without setp.</returns>
    /// <param name="c">C.</param>
    public virtual string GetTargetDescWithoutSetp(Color c)
    {
        Mission target_mission = GetTargetInPanel();
        if (null == target_mission)
        {
            return string.Empty;
        }
        if (null == target_mission.database)
        {
            return string.Empty;
        }
        // Same target resolution as GetTargetDesc, but colored with c and without the progress
        // suffix.
        return LocalizationEx.Get(c, target_mission.database.targetKey);
    }
    public virtual string GetPickUpNPCName()
    {
        if (null == database)
        {
            return string.Empty;
        }
        // Uses this quest's own pickUpKey, not the panel target's.
        return LocalizationEx.Get(new Color32(47, 84, 139, 255), database.pickUpKey);
    }
    /// <summary>
    /// 获取目标图的名称
    /// </summary>
    /// <returns></returns>
    public string GetTargetIconName()
    {
        Mission target_mission = GetTargetInPanel();
        if (null == target_mission)
        {
            return string.Empty;
        }
        if (null == target_mission.database)
        {
            return string.Empty;
        }
        // The target's icon wins; if it is empty, the icon configured on this quest is used
        // instead.
        string icon = target_mission.database.targetIcon;
        if (false == string.IsNullOrEmpty(icon))
        {
            return icon;
        }
        if (null == database)
        {
            return string.Empty;
        }
        return database.targetIcon;
    }
    /// <summary>
    /// 获取接取任务图的名称
    /// </summary>
    /// <returns></returns>
    public string GetPickUpIconName()
    {
        if (null == database)
        {
            return string.Empty;
        }
        return database.pickUpIcon;
    }
    /// <summary>
    /// 取面板上任務目標的任務
    /// </summary>
    /// <returns>The target in panel.</returns>
    Mission GetTargetInPanel()
    {
        // A positive target names a specific quest through the manager, which may return null;
        // zero or a negative value falls back to the current child.
        if (target > 0)
            return MonoSingleton<MissionManager>.Instance.GetMission(target);
        return GetCurrentMission();
    }
    /// <summary>
    /// 取當前任務
    /// </summary>
    /// <returns>The current mission.</returns>
    Mission GetCurrentMission()
    {
        // Returns the first child that is not Awarded; because curr is assigned before the test,
        // it returns the last child when all are Awarded, and this quest when there are none.
        // Example: child states [4, 4, 2] give the third child, and [4, 4, 4] also give the third.
        Mission curr = this;
        if (null != childs)
        {
            for (int i = 0, imax = childs.Count; i < imax; i += 1)
            {
                curr = childs[i];
                if (Awarded != curr.state)
                {
                    break;
                }
            }
        }
        return curr;
    }
    /// <summary>
    /// 是否為大任务下的第一个子任务
    /// </summary>
    /// <returns></returns>
    public bool IsFirstMissionInParent()
    {
        if (null == parent)
        {
            return false;
        }
        if (null == parent.childs)
        {
            return false;
        }
        if (0 == parent.childs.Count)
        {
            return false;
        }
        // Reference comparison, so true only for the exact instance stored first in the parent's
        // list.
        return parent.childs[0] == this;
    }
    /// <summary>
    /// 是否為大任务
    /// </summary>
    /// <returns></returns>
    public bool HasChildMissions()
    {
        if (null == childs)
        {
            return false;
        }
        return childs.Count > 0;
    }
    /// <summary>
    /// 加载数据
    /// </summary>
    /// <param name="md">Md.</param>
    public void LoadData(MissionData md)
    {
        // A record for a different quest is ignored. Values are assigned directly, bypassing
        // SetState, so no events, config lists or parent adjustment run on load.
        if (md.hashId != hashId)
        {
            return;
        }
        state = md.state;
        step = md.step;
        target = md.targetIdInPanel;
    }
    /// <summary>
    /// 存储数据
    /// </summary>
    /// <returns>The data.</returns>
    public MissionData GetData()
    {
        // Only hashId, state, step and panel target are saved; the per-goal counters and talk
        // count are not.
        MissionData md = new MissionData();
        md.hashId = hashId;
        md.state = state;
        md.step = step;
        md.targetIdInPanel = target;
        return md;
    }

    /// <summary>
    /// 校正状态
    /// </summary>
    public void AdjustState()
    {
        // Pulls the parent forward to match its children: a picked-up child raises the parent to
        // PickUped, and once the count of children at Finished or beyond reaches the parent's max
        // step the parent is raised to Finished. Both go through SetState, so the parent fires its
        // own events, and neither step ever lowers the parent.
        if (null != parent)
        {
            if (Mission.PickUped == state)
            {
                if (Mission.PickUped > parent.state)
                {
                    parent.SetState(Mission.PickUped);
                }
            }
            // Example: a top-level parent with three children finishes here once the third child
            // reaches Finished, since GetCurentStep counts 3 and GetMaxStep is 3.
            if (parent.GetMaxStep() <= parent.GetCurentStep())
            {
                if (Mission.Finished > parent.state)
                {
                    parent.SetState(Mission.Finished);
                }
            }
        }
    }
    /// <summary>
    /// /设置状态
    /// </summary>
    /// <param name="want">Want.</param>
    public void SetState(int want)
    {
        // States only move forward: an equal or lower request returns silently, which also keeps a
        // repeated Finished or Awarded call from re-running its config lists.
        if (state >= want)
        {
            return;
        }
        int prev = state;
        state = want;
        // Listeners get the previous and new values before any config lists run.
        if (null != Mission.onStateChange)
        {
            Mission.onStateChange(hashId, prev, state);
        }
        switch (state)
        {
            case UnLocked:
                {
                    if (null != database)
                    {
                        // Applies the lists for the new state in order: other quests' states, NPC
                        // task signs, NPC load data, map items, then panel targets.
                        IdPairState.SetStates(database.setMissionStateWhenUnLocked);
                        NPCPairTaskSign.SetSigns(database.setNPCSignWhenUnLocked);
                        NPCPairLoadData.SetLoadDatas(database.setNPCLoadDataWhenUnLocked);
                        MapPairArea.ShowItems(database.showItemsInMapWhenUnLocked);
                        MissionPairTarget.SetTargetInPanel(database.setMissionTargetInPanelWhenUnLocked);
                    }
                    // Runs after the lists so the parent sees this quest's new state.
                    AdjustState();
                }
                break;
            case PickUped:
                {
                    if (null != database)
                    {
                        IdPairState.SetStates(database.setMissionStateWhenPickUped);
                        NPCPairTaskSign.SetSigns(database.setNPCSignWhenPickUped);
                        NPCPairLoadData.SetLoadDatas(database.setNPCLoadDataWhenPickUped);
                        MapPairArea.ShowItems(database.showItemsInMapWhenPickUped);
                        MissionPairTarget.SetTargetInPanel(database.setMissionTargetInPanelWhenPickUped);
                    }
                    AdjustState();
                }
                break;
            case Finished:
                {
                    // Forces the step to the maximum so a quest finished by any route reports full
                    // progress.
                    step = GetMaxStep();
                    if (this == storying)
                    {
                        storying = null;
                    }
                    if (null != parent)
                    {
                        // The parent's step becomes this child's position plus one, which may
                        // finish the parent through SetStep; a top-level quest instead fires
                        // mainEnd or sideEnd according to its type.
                        int idx = parent.childs.IndexOf(this);
                        if (idx >= 0)
                        {
                            parent.SetStep(idx + 1);
                        }
                    }
                    else
	                {
                        switch (mainType)
                        {
                            case MainType.Main:
                                {
                                    if (null != Mission.mainEnd)
                                    {
                                        Mission.mainEnd();
                                    }
                                }
                                break;
                            case MainType.Side:
                                {
                                    if (null != Mission.sideEnd)
                                    {
                                        Mission.sideEnd();
                                    }
                                }
                                break;
                        }
                    }
                    if (null != database)
                    {
                        // Also hides the NPCs listed for Finished; no other state has a list of
                        // this kind.
                        IdPairState.SetStates(database.setMissionStateWhenFinished);
                        NPCPairTaskSign.SetSigns(database.setNPCSignWhenFinished);
                        NPCPairLoadData.SetLoadDatas(database.setNPCLoadDataWhenFinished);
                        MapPairArea.ShowItems(database.showItemsInMapWhenFinished);
                        MissionPairTarget.SetTargetInPanel(database.setMissionTargetInPanelWhenFinished);
                        BlockNPCData.HideNPC(database.hideNPCWhenFinished);
                    }
                    // When the quest converts immediately, SetState(Awarded) runs here and
                    // completes its whole Awarded case, awards included, before the AdjustState
                    // below.
                    if (immediately)
                    {
                        SetState(Awarded);
                    }
                    AdjustState();
                }
                break;
            case Awarded:
                {
                    step = GetMaxStep();
                    if (this == storying)
                    {
                        storying = null;
                    }
                    if (null != database)
                    {
                        IdPairState.SetStates(database.setMissionStateWhenAwarded);
                        NPCPairTaskSign.SetSigns(database.setNPCSignWhenAwarded);
                        NPCPairLoadData.SetLoadDatas(database.setNPCLoadDataWhenAwarded);
                        MapPairArea.ShowItems(database.showItemsInMapWhenAwarded);
                        MissionPairTarget.SetTargetInPanel(database.setMissionTargetInPanelWhenAwarded);
                    }
                    // Awards are granted only in this case; the early return at the top keeps them
                    // from being granted again unless SetUpDefaultData or LoadData lowers the
                    // state first.
                    ApplyAwards();
                    AdjustState();
                }
                break;
        }
    }
    /// <summary>
    /// 发放當前任务獎勵
    /// </summary>
    protected void ApplyAwards()
    {
        if (null != database)
        {
            database.ApplyAwards();
        }
    }
    /// <summary>
    /// 获取大任务当前步骤
    /// </summary>
    /// <returns></returns>
    protected virtual int GetCurentStep()
    {
        // With children, the step is the number of children at Finished or beyond, in whatever
        // order they finished; without children it is the stored step.
        if (null != childs)
        {
            int max = childs.Count;
            if (max > 0)
            {
                int count = 0;
                for (int i = 0; i < max; i += 1)
                {
                    if (childs[i].state >= Finished)
                    {
                        count += 1;
                    }
                }
                return count;
            }
        }
        return step;
    }
    /// <summary>
    /// 获取大任务最大步骤数字
    /// </summary>
    protected virtual int GetMaxStep()
    {
        // A child quest uses defaultMaxStep from its config (1 without one); a top-level quest
        // uses its child count, and 1 when it has none. A top-level quest with four children needs
        // four; a child with defaultMaxStep 3 needs three steps.
        if (null != parent)
        {
            if (null != database)
            {
                return database.defaultMaxStep;
            }
            return 1;
        }
        if (null == childs)
        {
            return 1;
        }
        int len = childs.Count;
        if (0 == len)
        {
            return 1;
        }
        return len;
    }

    /// <summary>
    /// 開始劇情戰鬥
    /// </summary>
    /// <param name="winner"></param>
    /// <param name="loser"></param>
    /// <param name="toBornPointWhenLose"></param>
    /// <param name="winDlgId"></param>
    /// <param name="loseDlgId"></param>
    protected void StartStroyBattle(Action winner, Action loser, bool toBornPointWhenLose = true, int winDlgId = -1, int loseDlgId = -1)
    {
        // Looks up the fight by this quest's hashId; a missing config, or one marked solo, is
        // logged and treated as a win so the quest flow still advances.
        StoryBattle battle = MonoSingleton<MissionManager>.Instance.GetStoryBattle(hashId);
        Action ret_directly = () =>
        {
            if (null != winner)
            {
                winner();
            }
        };
        if (null == battle)
        {
            Debug.LogWarning("[Error] 需要對應的劇情戰鬥配置, hashId = " + hashId);
            ret_directly();
            return;
        }
        if (true == battle.solo)
        {
            Debug.LogWarning("[Error] 配置錯誤 battle.solo = true, hashId = " + hashId);
            ret_directly();
            return;
        }
        Action<bool> battleEnd = delegate(bool win)
        {
            // Clears the running story mark in both the manager and the static field before
            // handling the result.
            ResetStorying();
            if (true == win)
            {
                Action winEnd = delegate()
                {
                    if (null != winner)
                    {
                        winner();
                    }
                };
                // A negative dialog id falls back to this quest's success dialog; a positive id is
                // shown before winner runs, and 0 skips the dialog.
                if (winDlgId < 0)
                {
                    winDlgId = successDialogId;
                }
                if (winDlgId > 0)
                {
                    MonoSingleton<UIDialogMenu>.Instance.Open(winDlgId, winEnd);
                }
                else
                {
                    winEnd();
                }
            } else 
                {
                // On a loss: the failure dialog (same -1 and 0 rules), then an optional return to
                // the born point, then loser, and finally AllowControl to hand control back to the
                // player.
                Action back_to_born_point_or_not = delegate() {
                    Action loseEnd = delegate()
                    {
                        if (null != loser)
                        {
                            loser();
                        }
                        GameUIControl.Instance.AllowControl();
                    };
                    if (toBornPointWhenLose)
                    {
                        MapManager.Instance.ForceToBornPoint(loseEnd);
                    }
                    else
                    {
                        loseEnd();
                    }
                };
                if (loseDlgId < 0)
                {
                    loseDlgId = failureDialogId;
                }
                if (loseDlgId > 0)
                {
                    MonoSingleton<UIDialogMenu>.Instance.Open(loseDlgId, back_to_born_point_or_not);
                }
                else
                {
                    back_to_born_point_or_not();
                }
            }
        };
        battle.StartBattle(battleEnd);
    }
    protected void StartStroyBattle(string key, Action winner, Action loser)
    {
        // Solo variant: the config must be marked solo, and a missing or mismatched config again
        // counts as a win.
        StoryBattle battle = MonoSingleton<MissionManager>.Instance.GetStoryBattle(hashId);
        Action ret_directly = () =>
        {
            if (null != winner)
            {
                winner();
            }
        };
        if (null == battle)
        {
            Debug.LogWarning("[Error] 需要對應的劇情戰鬥配置, hashId = " + hashId);
            ret_directly();
            return;
        }
        if (false == battle.solo)
        {
            Debug.LogWarning("[Error] 配置錯誤 battle.solo = false, hashId = " + hashId);
            ret_directly();
            return;
        }
        Action<bool> battleEnd = delegate(bool win)
        {
            // Clears only the static mark, not the manager's record that ResetStorying also
            // clears.
            storying = null;
            if (true == win)
            {
                if (null != winner)
                {
                    winner();
                }
            }
            else
            {
                // A loss always returns the player to the born point before loser and AllowControl
                // run, with no dialog step.
                MapManager.Instance.ForceToBornPoint(delegate()
                {
                    if (null != loser)
                    {
                        loser();
                    }
                    GameUIControl.Instance.AllowControl();
                });
            }
        };
        Action startBattle = delegate()
        {
            battle.StartSoloBattle(key, battleEnd);
        };
        // If the NPC for key has a before-battle dialog, it plays first and the fight starts when
        // it closes; otherwise the fight starts at once.
        NPCCData npc = RoleManager.Instance.GetNPCDataInCurrArea(key);
        if (null == npc)
        {
            startBattle();
            return;
        }
        int beforeBattle = npc.extendData._beforeBattle;
        DialogDataInDB dd = DialogMgr.Instance.GetDialogDataInDB(beforeBattle);
        if (null == dd)
        {
            startBattle();
            return;
        }
        MonoSingleton<UIDialogMenu>.Instance.Open(dd, startBattle);
    }

    /// <summary>
    /// Empty hook that a subclass overrides to react to a MissionParam.
    /// </summary>
    public virtual void HandleParam(MissionParam mp)
    {
    }

    public bool StartHideStoryBattle(MissionParam mp)
    {
        // Starts only for a BattleMissionParam with an NPC, on a hidden quest that ShowInDialogUI
        // already shows, of type FightToNPC, whose funcNpcKey matches the NPC and whose
        // funcMissionId differs from its own hashId.
        BattleMissionParam bmp = mp as BattleMissionParam;
        if (null == bmp)
        {
            return false;
        }
        if (null == bmp.npc)
        {
            return false;
        }
        if (null == database)
        {
            return false;
        }
        if (false == database.isHideTask)
        {
            return false;
        }
        if (false == ShowInDialogUI())
        {
            return false;
        }
        if (FuncType.FightToNPC != database.funcType)
        {
            return false;
        }
        if (database.funcNpcKey != bmp.npc.nameKey)
        {
            return false;
        }
        if (hashId == database.funcMissionId)
        {
            return false;
        }
        // On a win the NPC's load data is marked DoNotBattle and the quest is finished; if no load
        // data exists for the key, nothing changes.
        Action winEnd = delegate()
        {
            NPCLoadData data = DataManager.I.currData.GetTaskNPCLoadData(database.funcNpcKey);
            if (null != data)
            {
                data.battleState = NPCBattleState.DoNotBattle;
                SetState(Finished);
            }
        };
        Action dialogEnd = delegate()
        {
            StartStroyBattle(winEnd, null);
        };
        Action doIt = delegate()
        {
            MonoSingleton<UIDialogMenu>.Instance.Open(pickUpDialogId, dialogEnd);
        };
        // The pick-up dialog opens one frame later through LogicHelper.WaitOneFrame; true means
        // the sequence was scheduled, not that the fight took place.
        LogicHelper.WaitOneFrame(doIt);
        return true;
    }
}
