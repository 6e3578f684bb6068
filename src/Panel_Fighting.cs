/*
 * Shows the battle UI and reports the player's choices through public callbacks that are set from
 * outside. An action menu of buttons, indexed by FSelectType, switches between the skill, catch,
 * recover and party sub panels, while the runaway button fires its callback at once.
 * SetSelectBtnState keeps each button's enabled flag in btnEnabled. The Update methods fill fixed
 * pools of nodes from lists and keep those lists, so a click on node i reads entry i, hides the
 * menu and reports its hashId. Message, VS and win panels are shown on request, and the win button
 * ends by calling finishShowResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fight panel: the action menu, the skill, catch and item lists, the HP bars and the win panel.
/// </summary>
public class Panel_Fighting : UISingleton<Panel_Fighting>
{
    public Texture currEBallTex;
    public GameObject selectPanel;
    public List<GameObject> selNodes = new List<GameObject>();
    public GameObject skillPanel;
    public List<GameObject> skillNodes = new List<GameObject>();
    public GameObject catchPanel;
    public List<GameObject> catchList = new List<GameObject>();
    public GameObject recoverPanel;
    public List<GameObject> recoverList = new List<GameObject>();
    public GameObject elvesPanel;
    public List<GameObject> elvesList = new List<GameObject>();
    public GameObject msgBox;
    public UILabel msgLab;
    public GameObject vsPanel;
    public UILabel vsLeftLab;
    public UILabel vsRightLab;
    public GameObject winPanel;
    public UILabel winLab;
    public GameObject winBtn;
    public Transform feMsgRoot;
    public FightElvesMsg feMsgPre;

    public Action<int, bool, int> skillClick;
    public Action<int> catchClick;
    public Action<int> recoverClick;
    public Action<int> elvesClick;
    public Action runawayClick;
    public Action finishShowResult;

    /// <summary>
    /// Indexed by (int)FSelectType with no range check, so the enum's values must stay below 5. A
    /// button whose flag is false ignores clicks.
    /// </summary>
    private bool[] btnEnabled = new bool[5];
    /// <summary>
    /// The tab chosen last; ShowSelectPanel(true) reopens the menu on it.
    /// </summary>
    private FSelectType selected = FSelectType.Fight;
    private BattlePkm skillPkm;
    private List<SkillData> skills = new List<SkillData>();
    private List<ItemData> balls = new List<ItemData>();
    private List<ItemData> recovers = new List<ItemData>();

    void Awake()
    {
        _instance = this;
        feMsgPre.gameObject.SetActive(false);
        for (int i = 0; i < selNodes.Count; i++)
        {
            // Node i is bound to the FSelectType whose value is i, so selNodes must follow the
            // enum's order.
            FSelectType type = (FSelectType)i;
            UIEventListener.Get(selNodes[i]).onClick = go => OnClickSelect(type);
        }
        for (int i = 0; i < skillNodes.Count; i++)
        {
            // A fresh copy for each iteration. Without it, every lambda would capture the one
            // shared for variable and see its final value.
            int index = i;
            UIEventListener.Get(skillNodes[i]).onClick = go => OnClickSkill(index);
        }
        for (int i = 0; i < catchList.Count; i++)
        {
            int index = i;
            // The lambda reads balls and catchClick when the node is clicked, not now, so it uses
            // lists passed in later by UpdateCatchList and callbacks set after Awake.
            UIEventListener.Get(catchList[i]).onClick = go => OnClickItem(balls, index, catchClick);
        }
        for (int i = 0; i < recoverList.Count; i++)
        {
            int index = i;
            UIEventListener.Get(recoverList[i]).onClick = go => OnClickItem(recovers, index, recoverClick);
        }
        for (int i = 0; i < elvesList.Count; i++)
        {
            int index = i;
            UIEventListener.Get(elvesList[i]).onClick = go => OnClickElves(index);
        }
        UIEventListener.Get(winBtn).onClick = go => OnClickWin();
        // Every overlay starts hidden until one of the methods below shows it.
        selectPanel.SetActive(false);
        msgBox.SetActive(false);
        vsPanel.SetActive(false);
        winPanel.SetActive(false);
    }

    public FightElvesMsg AddFEMsgNode(UIPkmNotInBag pkm)
    {
        GameObject go = NGUITools.AddChild(feMsgRoot.gameObject, feMsgPre.gameObject);
        go.SetActive(true);
        FightElvesMsg msg = go.GetComponent<FightElvesMsg>();
        msg.Refresh(pkm, null);
        return msg;
    }

    public void PlayVSAnim(VSAnimInfo info, Action done)
    {
        vsPanel.SetActive(true);
        vsLeftLab.text = info.leftName;
        vsRightLab.text = info.rightName;
        // The VS panel stays up for one second, then hides and runs done.
        LogicHelper.WaitForSeconds(() =>
        {
            vsPanel.SetActive(false);
            LogicHelper.ExcuteCB(done);
        }, 1f);
    }

    public void ShowMsgBoxPanel(bool show)
    {
        msgBox.SetActive(show);
    }

    public void ShowMessage(string text)
    {
        msgBox.SetActive(true);
        msgLab.text = text;
    }

    public void ShowSelectPanel(bool show)
    {
        selectPanel.SetActive(show);
        if (show)
        {
            // Reapplies the remembered tab, so the visible sub panel matches it after the menu was
            // hidden.
            Select(selected);
        }
    }

    public void UpdateSkillList(BattlePkm pkm, List<SkillData> skills)
    {
        skillPkm = pkm;
        // The list is kept rather than copied, so a skill click reads its current times from it.
        this.skills = skills;
        for (int i = 0; i < skillNodes.Count; i++)
        {
            skillNodes[i].SetActive(i < skills.Count);
            if (i < skills.Count)
            {
                SkillDataInDB db = skills[i].GetDatabase();
                // Shows the name, the uses left and the database's maximum uses; a skill with 3 of
                // 35 uses left reads "<name> 3/35".
                skillNodes[i].GetComponent<UILabel>().text = string.Format("{0} {1}/{2}", db.GetName(), skills[i].times, db.times);
            }
        }
    }

    public void UpdateCatchList(List<ItemData> balls, List<string> icons)
    {
        this.balls = balls;
        UpdateItemList(catchList, balls, icons);
    }

    public void UpdateRecoverList(List<ItemData> items, List<string> icons)
    {
        recovers = items;
        UpdateItemList(recoverList, items, icons);
    }

    private void UpdateItemList(List<GameObject> nodes, List<ItemData> items, List<string> icons)
    {
        for (int i = 0; i < nodes.Count; i++)
        {
            nodes[i].SetActive(i < items.Count);
            if (i < items.Count)
            {
                // icons must have an entry for each item shown, matched by index.
                nodes[i].transform.Find("icon").GetComponent<UISprite>().spriteName = icons[i];
                nodes[i].GetComponent<UILabel>().text = "x" + items[i].amount;
            }
        }
    }

    public void UpdateElvesList(List<BattlePkm> pkms)
    {
        for (int i = 0; i < elvesList.Count; i++)
        {
            elvesList[i].SetActive(i < pkms.Count);
            if (i < pkms.Count)
            {
                BattlePkm p = pkms[i];
                // Current health is rounded up and the maximum is truncated, so health 12.2 of
                // 40.9 shows 13/40, and any health above zero never shows as 0.
                elvesList[i].GetComponent<UILabel>().text = string.Format("{0} Lv{1} {2}/{3}", p.pkmName, p.level, Mathf.CeilToInt(p.health), (int)p.maxHealth);
            }
        }
    }

    public void SetSelectBtnState(FSelectType type, bool enable, bool highlight)
    {
        // The flag is written without a range check; only the node lookup below is guarded against
        // a short selNodes list.
        btnEnabled[(int)type] = enable;
        if ((int)type < selNodes.Count)
        {
            UIButton btn = selNodes[(int)type].GetComponent<UIButton>();
            if (btn != null)
            {
                btn.isEnabled = enable;
            }
        }
        // highlight also switches to that tab, even when the button was just disabled.
        if (highlight)
        {
            Select(type);
        }
    }

    private void Select(FSelectType type)
    {
        selected = type;
        // Each tab shows exactly one sub panel. Runaway matches none, so selecting it through
        // SetSelectBtnState hides all four.
        skillPanel.SetActive(type == FSelectType.Fight);
        catchPanel.SetActive(type == FSelectType.Catch);
        recoverPanel.SetActive(type == FSelectType.Recover);
        elvesPanel.SetActive(type == FSelectType.Elves);
    }

    private void OnClickSelect(FSelectType type)
    {
        if (!btnEnabled[(int)type])
        {
            return;
        }
        // Runaway has no sub panel: it hides the menu and fires at once. Without a callback, the
        // click does nothing.
        if (type == FSelectType.Runaway)
        {
            if (runawayClick != null)
            {
                ShowSelectPanel(false);
                runawayClick();
            }
            return;
        }
        Select(type);
    }

    private void OnClickSkill(int index)
    {
        // A skill with no uses left, or a click before a callback is set, is ignored and the menu
        // stays open.
        if (index >= skills.Count || skills[index].times <= 0 || skillClick == null)
        {
            return;
        }
        ShowSelectPanel(false);
        // skillPkm must have been set by UpdateSkillList; its teamLeft and sceneIndex go out with
        // the skill's hashId.
        skillClick(skills[index].hashId, skillPkm.teamLeft, skillPkm.sceneIndex);
    }

    private void OnClickItem(List<ItemData> items, int index, Action<int> click)
    {
        if (index >= items.Count || click == null)
        {
            return;
        }
        ShowSelectPanel(false);
        click(items[index].hashId);
    }

    private void OnClickElves(int index)
    {
        if (elvesClick == null)
        {
            return;
        }
        // Unlike the other lists, a party click keeps the menu open and passes the node index, not
        // an id.
        elvesClick(index);
    }

    public void ShowWinPanel(List<UIInfo> infos)
    {
        List<string> lines = new List<string>();
        foreach (UIInfo info in infos)
        {
            // Writes one line per pokemon, such as "<name> Lv5->Lv6 120/300".
            lines.Add(string.Format("{0} Lv{1}->Lv{2} {3}/{4}", info.pokemonName, info.oldLevel, info.newLevel, info.curExp, info.expMax));
        }
        winLab.text = string.Join("\n", lines.ToArray());
        selectPanel.SetActive(false);
        winPanel.SetActive(true);
    }

    private void OnClickWin()
    {
        // Clicks are ignored while the panel is hidden, so finishShowResult runs once per
        // ShowWinPanel.
        if (!winPanel.activeSelf)
        {
            return;
        }
        winPanel.SetActive(false);
        LogicHelper.ExcuteCB(finishShowResult);
    }
}
