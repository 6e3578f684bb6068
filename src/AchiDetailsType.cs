/// <summary>
/// Which count an achievement reads.
/// </summary>
public enum AchiDetailsType
{
    /// <summary>Pokemons owned (party and box).</summary>
    pmNum,
    /// <summary>Missions whose awards were taken.</summary>
    missionNum,
    /// <summary>Treasure boxes opened.</summary>
    boxNum,
    /// <summary>Time-space cooldowns skipped with gold.</summary>
    timeSpaceNum,
    /// <summary>The highest time-space layer reached.</summary>
    layerNum,
}
