using System;

/// <summary>
/// The save's record of a map object (chest, rock, key door...): whether it is still placed.
/// </summary>
[Serializable]
public class ItemLoadData
{
    public int idInArea;
    public MapAreaType mapArea;
    public GameAreaType gameArea;
    public LoadState loadState = LoadState.LoadAndActive;
}
