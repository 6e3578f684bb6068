using System.Collections.Generic;

/// <summary>
/// The game's fixed data tables (Resources/FixedData.json): transfers, pass lines, task zones,
/// fast-travel points, map objects, sprite heights and loading tips.
/// </summary>
public class FixedDataMar
{
    public void GetTransferData(ref List<TPTwain> tpTwains, ref List<PassCheckNode> checkNodes, ref List<MSTwain> msTwains)
    {
        throw new System.NotImplementedException();
    }

    public void GetTaskEventData(ref List<TaskEventData> datas)
    {
        throw new System.NotImplementedException();
    }

    public void GetFastTravelData(ref List<FastTravelPoint> datas)
    {
        throw new System.NotImplementedException();
    }

    public void GetMutObjData(ref List<MutableObjData> datas)
    {
        throw new System.NotImplementedException();
    }

    public void GetElvesHeightData(ref List<ElvesHightData> datas)
    {
        throw new System.NotImplementedException();
    }

    public void GetLoadingTextData(ref List<string> datas)
    {
        throw new System.NotImplementedException();
    }
}
