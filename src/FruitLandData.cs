using System;

/// <summary>
/// A fruit field: what grows there, its water and fertilizer.
/// </summary>
[Serializable]
public class FruitLandData
{
    public int landId;
    public int seedId;
    public string plantTime = "";
    public int humidity;
    public bool usedFertilizer;
}
