using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The fight club's battles: the AI of each (Resources/FightClubDataMgr.json).
/// </summary>
public class FightClubDataMgr : MonoSingleton<FightClubDataMgr>
{
    public List<int> aiIds = new List<int>();

    public void Init()
    {
        JsonConvert.PopulateObject(Resources.Load<TextAsset>("FightClubDataMgr").text, this);
    }
}
