using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The exchange battles: the AI of each (Resources/ExchangeFightDataMgr.json).
/// </summary>
public class ExchangeFightDataMgr : MonoSingleton<ExchangeFightDataMgr>
{
    public List<int> aiIds = new List<int>();

    public void Init()
    {
        JsonConvert.PopulateObject(Resources.Load<TextAsset>("ExchangeFightDataMgr").text, this);
    }
}
