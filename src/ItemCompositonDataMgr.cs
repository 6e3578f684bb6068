using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The blending recipes (Resources/ItemCompositonDataMgr.json), listed by the backpack in its recipe mode.
/// </summary>
public class ItemCompositonDataMgr : ScriptableObject
{
    /// <summary>
    /// A ScriptableObject, so it is made with ScriptableObject.CreateInstance or loaded, not with
    /// new.
    /// </summary>
    public List<ItemCompositonInData> database = new List<ItemCompositonInData>();
}
