/*
 * Holds one dialog as an id plus an ordered list of items, and resolves each item's name, text and
 * portrait only when they are read. DialogDataInDB gives bounds-checked access to items and
 * collects the distinct portrait names they need. DialogItem fills player and rival names into the
 * name text and maps the "#1#" image key to a bust chosen by player gender. These lookups read
 * DataManager.I.currData whenever their key is set, so that data must be loaded before they run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对话数据
/// Data format: 
/// hashId=<#Key>                               // 0, data start flag
/// 
/// left=<true/false>;                          // 1, is image on left flag
/// nameKey=<Name Format>;                      // 2, display it on name window
/// contentKey=<Dialog Content Format>;         // 3, display it on dialog window
/// image=<Actor Image Name>;// 4, display it on the left or right side
/// 
/// …………                                   // item 1
/// …………                                   // item 2
/// …………                                   // item n-1
/// …………                                   // item n
/// 
/// hashId=<&Key>                               // data end flag
/// </summary>
[Serializable]
public class DialogDataInDB
{
    /// <summary>
    /// Compared by equality in DialogMgr.GetDialogDataInDB; stays -1 until a value is assigned.
    /// </summary>
    public int hashId = -1;
    public List<DialogItem> items = new List<DialogItem>();

    /// <summary>
    /// With an empty list, only index -1 counts as the last item.
    /// </summary>
    public bool IsLastDialogItem(int index) { return index == items.Count - 1; }

    public DialogItem GetDialogItem(int index)
    {
        // Any index outside 0..Count-1 returns null instead of throwing.
        if (index >= 0 && index < items.Count)
            return items[index];
        return null;
    }

    /// <summary>
    /// Names come back in order of first appearance, with empty and repeated names skipped.
    /// Example: images "a", "", "a", "#1#" for a boy give "a", "bust_Leadboy".
    /// </summary>
    public List<string> GetImageAssetNames()
    {
        List<string> dataList = new List<string>();

        string image = string.Empty;
        for (int i = 0, iMax = items.Count; i < iMax; i++)
        {
            image = items[i].GetImageName();
            if (string.IsNullOrEmpty(image))
                continue;
            if (dataList.Contains(image))
                continue;
            dataList.Add(image);
        }

        return dataList;
    }
}

[Serializable]
public class DialogItem
{
    private const string PNameKey = "#1#";
    private const string RNameKey = "#2#";
    private const string Colon = ":";

    public string nameKey;
    public string contentKey;
    public string image;
    public bool left;

    public string GetName()
    {
        if (string.IsNullOrEmpty(nameKey))
            return string.Empty;
        // Plain substitution with no color markup. Example: the text "#1# and #2#" with player P
        // and rival R becomes "P and R".
        return Localization.Get(nameKey).Replace(PNameKey, DataManager.I.currData.playerName).Replace(RNameKey, DataManager.I.currData.rivalName);
    }

    public string GetNameWithColon() { return GetName() + Colon; }

    public string GetContent()
    {
        if (string.IsNullOrEmpty(contentKey))
            return string.Empty;
        // Goes through LocalizationEx, so names are colored and #k...# segments are expanded.
        return LocalizationEx.Get(contentKey);
    }

    /// <summary>
    /// Uses the resolved name, so the player portrait follows the current gender; groupId is passed
    /// through unchanged.
    /// </summary>
    public Texture GetImage(int groupId) { return ResourceMgr<Texture, TextureMgr>.Instance.GetOrNull(GetImageName(), groupId); }

    public string GetImageName()
    {
        if (string.IsNullOrEmpty(image))
            return string.Empty;

        // The "#1#" key is replaced by one of two fixed bust names, chosen by the player type.
        if (image == PNameKey)
        {
            if (DataManager.I.currData.mType == PlayerType.Boy)
            {
                return "bust_Leadboy";
            }
            else
            {
                return "bust_Leadgirl";
            }
        }
        return image;
    }
}
