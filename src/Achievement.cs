using System;
using System.Collections.Generic;

/// <summary>
/// 成就数据类
/// </summary>
[Serializable]
public class Achievement
{
    /// <summary>
    /// 预留ID
    /// </summary>
    public int hashID;
    /// <summary>
    /// 成就类别
    /// </summary>
    public AchiType type = AchiType.pokemon;
    /// <summary>
    /// 成就详细类别
    /// </summary>
    public AchiDetailsType pmType = AchiDetailsType.pmNum;
    /// <summary>
    /// 是否完成成就
    /// </summary>
    public bool isGet;
    /// <summary>
    /// 是否是提示数据
    /// </summary>
    public bool isTip;
    /// <summary>
    /// 获取成就的时间
    /// </summary>
    public string isGetTime;
    /// <summary>
    /// 成就描述
    /// </summary>
    public string content = string.Empty;
    /// <summary>
    /// 奖励的钻石数量
    /// </summary>
    public int diamond;
    /// <summary>
    /// 奖励的积分数量
    /// </summary>
    public int point;
    /// <summary>
    /// 奖励名称
    /// </summary>
    public string awardName = string.Empty;
    /// <summary>
    /// 奖励图标
    /// </summary>
    public string awardIcon = string.Empty;
    /// <summary>
    /// 成就状态显示位置
    /// </summary>
    public int isShow;
    /// <summary>
    /// 当前值
    /// </summary>
    public int curNum;
    /// <summary>
    /// 总值
    /// </summary>
    public int totalNum;

    /// <summary>
    /// 奖励成就领取相关ID -- string类型
    /// </summary>
    public string idStr;
    /// <summary>
    /// 奖励成就领取数量  -- string类型
    /// </summary>
    public string amountStr;
    /// <summary>
    /// 奖励成就领取相关ID -- list<int> 类型
    /// </summary>
    public List<int> awardIDList = new List<int>();
    /// <summary>
    /// 奖励成就领取数量 -- list<int> 类型
    /// </summary>
    public List<int> amountList = new List<int>();

    /// <summary>
    /// Parses a '#'-separated list into awardIDList. idStr itself is left unchanged.
    /// </summary>
    public void SetIDStr(string str)
    {
        ProcessStr(str, awardIDList);
    }


    public void SetAmountStr(string str)
    {
        ProcessStr(str, amountList);
        // Needs at least two entries: the first is the point reward and the second the diamond
        // reward, so "10#5" gives point 10 and diamond 5.
        point = amountList[0];
        diamond = amountList[1];
    }

    /// <summary>
    /// Appends to tempList without clearing it, so calling a setter twice keeps the earlier entries
    /// in front. Every piece must be an integer: an empty piece, as from "1##2" or a trailing '#',
    /// makes int.Parse throw.
    /// </summary>
    private void ProcessStr(string str, List<int> tempList)
    {
        string[] args = str.Split('#');
        foreach (string arg in args)
        {
            int value = int.Parse(arg);
            tempList.Add(value);
        }
    }

    /// <summary>
    /// 让成就数据克隆到自己
    /// </summary>
    /// <param name="am"></param>
    public void CloneSelf(Achievement am)
    {
        hashID = am.hashID;
        type = am.type;
        pmType = am.pmType;
        isGet = am.isGet;
        isTip = am.isTip;
        isGetTime = am.isGetTime;
        diamond = am.diamond;
        point = am.point;
        content = am.content;
        awardName = am.awardName;
        awardIcon = am.awardIcon;
        isShow = am.isShow;
        curNum = am.curNum;
        totalNum = am.totalNum;
        idStr = am.idStr;
        amountStr = am.amountStr;

        // The lists are appended to, not replaced, so the target should start with empty lists.
        // Copying the elements keeps later changes to am's lists out of this one.
        for (int i = 0; i < am.awardIDList.Count; i++)
        {
            awardIDList.Add(am.awardIDList[i]);
        }
        for (int i = 0; i < am.amountList.Count; i++)
        {
            amountList.Add(am.amountList[i]);
        }
    }
}
