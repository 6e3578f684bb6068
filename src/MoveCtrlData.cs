/// <summary>
/// One leg of a scripted walk: a direction, a number of tiles (0 turns only) and the seconds per tile.
/// </summary>
public class MoveCtrlData
{
    public RoleDir dir;
    public int tiles;
    public float secPerTile;

    public MoveCtrlData(RoleDir dir, int tiles, float secPerTile = 0.25f)
    {
        this.dir = dir;
        this.tiles = tiles;
        this.secPerTile = secPerTile;
    }
}
