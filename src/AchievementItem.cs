/*
 * Binds one achievement record to a row of NGUI labels, sprites and a claim button. SetData copies
 * the record's text and rewards into the labels, gets the current progress from AchievementTool,
 * and passes it through ProcessAll and ShowState, which choose between the completed mark, the
 * claim button and a progress label. Claiming marks the record as got, saves it, grants the
 * rewards through UIAchievement, and calls SetData again so the row redraws as completed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 单项成就数据:ui表现传递
/// </summary>
public class AchievementItem : MonoBehaviour
{
    /// <summary>
    /// 显示成就状态的标签
    /// </summary>
    [SerializeField]
    UILabel stateLabel;
    /// <summary>
    /// 显示成就名字的标签
    /// </summary>
    [SerializeField]
    UILabel achiLabel;
    /// <summary>
    /// 显示成就描述的标签
    /// </summary>
    [SerializeField]
    UILabel contentLabel;
    /// <summary>
    /// 显示成就奖励积分的标签
    /// </summary>
    [SerializeField]
    UILabel pointLabel;
    /// <summary>
    /// 显示成就奖励钻石的标签
    /// </summary>
    [SerializeField]
    UILabel diamondLabel;
    /// <summary>
    /// 领取成就的按钮
    /// </summary>
    [SerializeField]
    UIButton getBtn;

    /// <summary>
    /// 显示成就状态的底图
    /// </summary>
    [SerializeField]
    UISprite icon;
    /// <summary>
    /// 成就板块的显示背景
    /// </summary>
    [SerializeField]
    UISprite back;
    /// <summary>
    /// 显示成就是否已经获得的图片
    /// </summary>
    [SerializeField]
    UISprite complete;

    /// <summary>
    /// 对应的成就数据
    /// </summary>
    [HideInInspector]
    public Achievement achievement;


    void Awake()
    {
        // Clicks on the row and clicks on the claim button go to separate handlers, and assigning
        // onClick replaces any handler that was set before.
        UIEventListener.Get(this.gameObject).onClick = ClickMe;
        UIEventListener.Get(getBtn.gameObject).onClick = ClickGetBtn;
    }

    /// <summary>
    /// 点击了领取成就奖励按钮
    /// </summary>
    /// <param name="go"></param>
    void ClickGetBtn(GameObject go)
    {
        // isGet is set before the record is saved and before SetData runs, so the saved record is
        // already marked and ShowState takes its completed branch, which hides the button.
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);

        //标记为已获取
        achievement.isGet = true;
        //保存成就数据
        AchievementTool.Instance.AddAchiData(achievement);
        //添加奖励点数值
        UIAchievement.Instance.AddAchiPoint(achievement.awardIDList, achievement.amountList);
        //刷新数据
        SetData(achievement);
        UIAchievement.Instance.ChangeMark();

        // Panel_Main may not exist while this screen is open, so its mark is refreshed only when
        // an instance is present.
        if (Panel_Main.Instance != null)
        {
            Panel_Main.Instance.SetAchiMarkState();
        }

    }

    /// <summary>
    /// 点击成就界面的成就板块
    /// </summary>
    /// <param name="go"></param>
    void ClickMe(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);

        UIAchievement.Instance.ChangeItemSprite(back);
    }

    /// <summary>
    /// 获得变更后的成就
    /// </summary>
    /// <param name="hashID"></param>
    AchievementTool.AchiData GetChangedAchievement(int hashID)
    {
        List<AchievementTool.AchiData> tempList = AchievementTool.Instance.achiDataList;
        // A linear scan of AchievementTool's saved list: the first entry with a matching hashID is
        // returned, and null means there is no saved entry.
        for (int i = 0; i < tempList.Count; i++)
        {
            if (tempList[i].hashID == hashID)
                return tempList[i];
        }
        return null;
    }

    /// <summary>
    /// 将从Excel读取的成就数据传递给需要显示成就的组件
    /// </summary>
    /// <param name="_achievement"></param>
    public void SetData(Achievement _achievement)
    {
        // The row keeps this reference rather than a copy, so ShowState's write to curNum and a
        // later claim both change the caller's record.
        achievement = _achievement;

        achiLabel.text = Localization.Get(achievement.awardName);
        contentLabel.text = Localization.Get(achievement.content);
        pointLabel.text = achievement.point.ToString();
        diamondLabel.text = achievement.diamond.ToString();
        icon.spriteName = achievement.awardIcon;

        // Progress comes from AchievementTool, not from the record's stored curNum; ShowState then
        // writes it back into the record.
        int curNum = AchievementTool.Instance.ChooseAchievementType(_achievement);
        ProcessAll(curNum);
    }


    /// <summary>
    /// 处理显示状态
    /// </summary>
    bool ShowState(int curNum, int totalNum)
    {
        achievement.curNum = curNum;
        // Returns true only for a claimed achievement, which tells ProcessAll to leave the state
        // label empty.
        if (achievement.isGet)
        {
            //当前的成就是已经获得了的
            complete.gameObject.SetActive(true);
            stateLabel.text = string.Empty;
            getBtn.gameObject.SetActive(false);
            return true;
        }
        else
        {
            complete.gameObject.SetActive(false);
            // With curNum 5 and totalNum 5 the claim button shows and the progress label hides;
            // with 3 of 5 the button hides and the label shows.
            getBtn.gameObject.SetActive(curNum >= totalNum);
            stateLabel.gameObject.SetActive(!(curNum >= totalNum));
        }
        return false;
    }

    /// <summary>
    /// 设置图标的贴图
    /// </summary>
    /// <param name="texture"></param>
    public void SetIconTexture(Texture texture)
    {
        icon.mainTexture = texture;
    }

    void ProcessAll(int curNum)
    {
        if (!ShowState(curNum, achievement.totalNum))
        {
            // The text is written even when the label was just hidden, for example "(5/5)" for a
            // finished but unclaimed achievement; a claimed achievement keeps the empty text that
            // ShowState set.
            stateLabel.text = "(" + curNum + "/" + achievement.totalNum + ")";
        }
    }

    /// <summary>
    /// 销毁自身
    /// </summary>
    public void DestroyME()
    {
        // The reference is dropped before the GameObject is queued for destruction, so this row no
        // longer points at the shared record.
        achievement = null;
        Destroy(this.gameObject);
    }

    public void DestroyTexture()
    {
    }


    void OnDestroy()
    {
    }
}
