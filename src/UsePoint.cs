using System;

/// <summary>
/// A place the player is put: map, area and tile.
/// </summary>
[Serializable]
public class UsePoint
{
    public MapAreaType map;
    public GameAreaType area;
    public int x;
    public int y;
}
