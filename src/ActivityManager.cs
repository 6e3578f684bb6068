using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The activities on offer: the gifts of the activities panel, each an item id and an amount
/// (Resources/ActivityManager.json).
/// </summary>
public class ActivityManager : MonoSingleton<ActivityManager>
{
    public List<int> giftItemIds = new List<int>();
    public List<int> giftAmounts = new List<int>();

    public void Init()
    {
        JsonConvert.PopulateObject(Resources.Load<TextAsset>("ActivityManager").text, this);
    }
}
