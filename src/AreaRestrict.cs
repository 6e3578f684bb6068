using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// When set, the player may only go to the listed areas.
/// </summary>
public class AreaRestrict : MonoBehaviour
{
    public bool bRestrict;
    public List<GameAreaType> allowAreas = new List<GameAreaType>();
}
