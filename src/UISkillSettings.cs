using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UI for switching skills of a pokemon
/// </summary>
public class UISkillSettings : UISingleton<UISkillSettings>
{
    /// <summary>
    /// pokemon to operate 
    /// </summary>
    public static PokemonData current { get; private set; }
    /// <summary>
    /// set pokemon to operate
    /// </summary>
    public static void SetCurrent(PokemonData pokemon)
    {
        // This must be set before UpdatePanel, which reads current.skillEquiped and
        // current.skillLearned.
        current = pokemon;
    }

    /// <summary>
    /// backbutton
    /// </summary>
    [SerializeField]
    private GameObject btnBack;
    /// <summary>
    /// switch button, to switch the skills in the two columns
    /// </summary>
    [SerializeField]
    private GameObject btnSwap;
    /// <summary>
    /// the label that display the num of item to switch
    /// </summary>
    [SerializeField]
    private UILabel labCost;
    /// <summary>
    /// the label that display the description of left column
    /// </summary>
    [SerializeField]
    private UILabel labDescLeft;
    /// <summary>
    /// the label that display the description of right column
    /// </summary>
    [SerializeField]
    private UILabel labDescRight;
    /// <summary>
    /// this label shows the number of item to switch the skill
    /// </summary>
    [SerializeField]
    private UILabel labCost2;
    /// <summary>
    /// scroll of left column
    /// </summary>
    [SerializeField]
    private UIScrollView svLeft;
    /// <summary>
    /// scroll of right column
    /// </summary>
    [SerializeField]
    private UIScrollView svRight;
    /// <summary>
    /// talbe of left column
    /// </summary>
    [SerializeField]
    private UITable tabLeft;
    /// <summary>
    /// table of right column
    /// </summary>
    [SerializeField]
    private UITable tabRight;
    /// <summary>
    /// item template
    /// </summary>
    [SerializeField]
    private GameObject prefab;

    /// <summary>
    /// selected item from left column
    /// </summary>
    UISkillSettingsItem selectedLeft;
    /// <summary>
    /// selected item from right column
    /// </summary>
    UISkillSettingsItem selectedRight;

    const string GoldNotEnoughTip = "k8184";

    public void UpdatePanel()
    {
        // Selections are dropped because every row they point to is destroyed below.
        selectedLeft = null;
        selectedRight = null;

        labDescLeft.text = string.Empty;
        labDescRight.text = string.Empty;
        // This shows the stock of item 3125, the same id each swap consumes.
        labCost2.text = DataManager.I.currData.GetItemAmount(3125, false).ToString();

        // Both columns are rebuilt from scratch on every refresh. No rows are reused.
        var exist = tabLeft.GetComponentsInChildren<UISkillSettingsItem>();
        for (int i = 0, imax = exist.Length; i < imax; i++)
        {
            Destroy(exist[i].gameObject);
        }
        exist = tabRight.GetComponentsInChildren<UISkillSettingsItem>();
        for (int i = 0, imax = exist.Length; i < imax; i++)
        {
            Destroy(exist[i].gameObject);
        }

		//生成技能
        List<SkillData> skills = current.skillEquiped;
        for (int i = 0, imax = skills.Count; i < imax; i++)
        {
            // The left column lists equipped skills and the right column lists learned skills.
            // Each row is wired to its own column's handler.
            UISkillSettingsItem item = NGUITools.AddChild(tabLeft.gameObject, prefab).GetComponent<UISkillSettingsItem>();
            item.UpdatePanel(skills[i]);
            UIEventListener.Get(item.gameObject).onClick = ClickItemLeft;
        }

        skills = current.skillLearned;
        for (int i = 0, imax = skills.Count; i < imax; i++)
        {
            UISkillSettingsItem item = NGUITools.AddChild(tabRight.gameObject, prefab).GetComponent<UISkillSettingsItem>();
            item.UpdatePanel(skills[i]);
            UIEventListener.Get(item.gameObject).onClick = ClickItemRight;
        }

        // The table lays itself out on its next update rather than immediately.
        tabLeft.repositionNow = true;
        tabRight.repositionNow = true;

        svLeft.ResetPosition();
        svRight.ResetPosition();
    }

    void ClickItemLeft(GameObject go)
    {
        // Only one row per column stays highlighted. The previous selection is cleared first.
        if (selectedLeft != null)
        {
            selectedLeft.SetSelected(false);
        }
        selectedLeft = go.GetComponent<UISkillSettingsItem>();
        if (selectedLeft != null)
        {
            selectedLeft.SetSelected(true);
            labDescLeft.text = SkillDataMgr.Instance.GetData(selectedLeft.skillId).GetDesc();
        }
    }

    void ClickItemRight(GameObject go)
    {
        if (selectedRight != null)
        {
            selectedRight.SetSelected(false);
        }
        selectedRight = go.GetComponent<UISkillSettingsItem>();
        if (selectedRight != null)
        {
            selectedRight.SetSelected(true);
            labDescRight.text = SkillDataMgr.Instance.GetData(selectedRight.skillId).GetDesc();
        }
    }

    /// <summary>
	/// 这个函数让玩家可以切换两边的技能
    /// </summary>
    void ClickBtnSwap(GameObject go)
    {
        // The stock check comes first, so the shortage message shows even with nothing selected.
        if (DataManager.I.currData.GetItemAmount(3125, false) < 1)
        {
            UIConfirmationBox.Instance.Show(Localization.Get("k151015"),null);
            return;
        }

        if (selectedLeft == null || selectedRight == null)
        {
            return;
        }

        // One item is spent per swap, matching the cost label set in Awake.
        DataManager.I.currData.UpdateItemAmount(3125, -1);
        current.SwapSkill(selectedLeft.skillId, selectedRight.skillId);

        // The rebuild also clears both selections and refreshes the stock label.
        UpdatePanel();
	}

    void ClickBtnBack(GameObject go)
    {

        // MemorysBtnBack is one-shot. It is cleared here, so the next back loads the details panel
        // instead.
        if (FunctionOpen.MemorysBtnBack)
        {
            GameUIControl.Instance.DeletePanel(this.gameObject);
            GameObject panelMoney = GameObject.Find("Panel_Money");
            panelMoney.transform.Find("root").gameObject.SetActive(false);
            FunctionOpen.MemorysBtnBack = false;
        }
        else
        {
            // Release runs only after the details panel has loaded, so current stays set until
            // then.
            GameUIControl.Instance.LoadUINP(GameUIType.Panel_Details, (GameObject gu) =>
            {
                Release();
                GameUIControl.Instance.DeletePanel(this.gameObject);

            });
        }
    }

    void ClickBtnBuyGold()
    {

    }

    void Awake()
    {
        // The cost per swap is fixed at 1.
        labCost.text = 1.ToString();

        UIEventListener.Get(btnBack).onClick = ClickBtnBack;
        UIEventListener.Get(btnSwap).onClick = ClickBtnSwap;
    }

    void Start()
    {
        labCost2.text = DataManager.I.currData.GetItemAmount(3125, false).ToString();
    }

    void OnDestroy()
    {
        // This replaces the base OnDestroy, so the static instance is cleared here too.
        _instance = null;
        Release();
    }

    void Release()
    {
        // current is static and would outlive the panel unless cleared.
        current = null;
        selectedLeft = null;
        selectedRight = null;
    }
}
