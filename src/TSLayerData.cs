using System;

/// <summary>
/// The save's progress in the time-space tower.
/// </summary>
[Serializable]
public class TSLayerData
{
    public int maxLayer = 1;
    public int currLayer;
}
