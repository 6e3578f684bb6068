using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which areas allow flying, reflections and the bicycle, which are caves, and which use the light mask.
/// </summary>
public class AreaAllowMar : ScriptableObject
{
    public List<GameAreaType> allowFlyAreas = new List<GameAreaType>();
    public List<GameAreaType> allowreflectionAreas = new List<GameAreaType>();
    public List<GameAreaType> allowBicycleAreas = new List<GameAreaType>();
    public List<GameAreaType> allCaveAreas = new List<GameAreaType>();
    public List<GameAreaType> lmaskAreas = new List<GameAreaType>();
}
