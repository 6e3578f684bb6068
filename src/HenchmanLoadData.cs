using System;

/// <summary>
/// The save's record of the NPC that follows the player.
/// </summary>
[Serializable]
public class HenchmanLoadData
{
    /// <summary>
    /// Serializable, so the save's JSON writes these fields one by one.
    /// </summary>
    public string key;
    public MapAreaType mapArea;
    public GameAreaType gameArea;
}
