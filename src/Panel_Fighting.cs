using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fight panel: the action menu, the skill and catch lists, the message box, the HP bars and the win panel.
/// </summary>
public class Panel_Fighting : UISingleton<Panel_Fighting>
{
    public Texture currEBallTex;
    public List<GameObject> catchList = new List<GameObject>();
    public List<GameObject> selNodes = new List<GameObject>();
    public Action<int, bool, int> skillClick;
    public Action finishShowResult;

    public FightElvesMsg AddFEMsgNode(UIPkmNotInBag pkm)
    {
        throw new System.NotImplementedException();
    }

    public void PlayVSAnim(VSAnimInfo info, Action done)
    {
        throw new System.NotImplementedException();
    }

    public void ShowMsgBoxPanel(bool show)
    {
        throw new System.NotImplementedException();
    }

    public void ShowSelectPanel(bool show)
    {
        throw new System.NotImplementedException();
    }

    public void UpdateSkillList(BattlePkm pkm, List<SkillData> skills)
    {
        throw new System.NotImplementedException();
    }

    public void UpdateCatchList(List<ItemData> balls, List<string> icons)
    {
        throw new System.NotImplementedException();
    }

    public void SetSelectBtnState(FSelectType type, bool enable, bool highlight)
    {
        throw new System.NotImplementedException();
    }

    public void ShowWinPanel(List<UIInfo> infos)
    {
        throw new System.NotImplementedException();
    }
}
