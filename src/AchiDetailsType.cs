/// <summary>
/// Which count an achievement reads.
/// </summary>
public enum AchiDetailsType
{
    pmNum,
    missionNum,
    boxNum,
    timeSpaceNum,
    layerNum,
}
