/// <summary>
/// A mission param sent when the player picks up a task item on the map.
/// </summary>
public class PickItem : MissionParam
{
    public int item_hashId;
}
