/// <summary>
/// The loaded map: the tile map that carries the event ids and the one that is shown.
/// </summary>
public class MapCtrlNode
{
    public MapAreaType mapArea;
    public tk2dTileMap eventMap;
    public tk2dTileMap showMap;
}
