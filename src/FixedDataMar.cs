/*
 * Holds the fixed data lists as serialized fields of a ScriptableObject and hands them out through
 * Get methods, each of which assigns one or more ref arguments.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's fixed data tables (Resources/FixedData.json): transfers, pass lines, task zones,
/// fast-travel points, map objects, battle sprite heights and loading tips.
/// </summary>
public class FixedDataMar : ScriptableObject
{
    public List<TPTwain> tpTwains = new List<TPTwain>();
    public List<PassCheckNode> checkNodes = new List<PassCheckNode>();
    public List<MSTwain> msTwains = new List<MSTwain>();
    public List<TaskEventData> taskEventDatas = new List<TaskEventData>();
    public List<FastTravelPoint> fastTravelDatas = new List<FastTravelPoint>();
    public List<MutableObjData> mutObjDatas = new List<MutableObjData>();
    public List<ElvesHightData> elvesHightDatas = new List<ElvesHightData>();
    public List<string> loadingTexts = new List<string>();

    /// <summary>
    /// These methods hand out the asset's own list objects, not copies, so a caller that changes a
    /// list changes it for every other reader of this asset.
    /// </summary>
    public void GetTransferData(ref List<TPTwain> tpTwains, ref List<PassCheckNode> checkNodes, ref List<MSTwain> msTwains)
    {
        tpTwains = this.tpTwains;
        checkNodes = this.checkNodes;
        msTwains = this.msTwains;
    }

    public void GetTaskEventData(ref List<TaskEventData> datas)
    {
        datas = taskEventDatas;
    }

    public void GetFastTravelData(ref List<FastTravelPoint> datas)
    {
        datas = fastTravelDatas;
    }

    public void GetMutObjData(ref List<MutableObjData> datas)
    {
        datas = mutObjDatas;
    }

    public void GetElvesHeightData(ref List<ElvesHightData> datas)
    {
        datas = elvesHightDatas;
    }

    /// <summary>
    /// Same pattern as the other getters: the ref argument ends up pointing at this asset's list.
    /// </summary>
    public void GetLoadingTextData(ref List<string> datas)
    {
        datas = loadingTexts;
    }
}
