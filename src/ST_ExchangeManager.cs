using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The time-space tower's exchange shop: what it offers, each an item, an amount and a price in gold
/// (Resources/ST_ExchangeManager.json).
/// </summary>
public class ST_ExchangeManager : MonoSingleton<ST_ExchangeManager>
{
    public List<int> itemIds = new List<int>();
    public List<int> amounts = new List<int>();
    public List<int> prices = new List<int>();

    public void Init()
    {
        JsonConvert.PopulateObject(Resources.Load<TextAsset>("ST_ExchangeManager").text, this);
    }
}
