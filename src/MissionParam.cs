/// <summary>
/// What is handed to a mission: the mission's id, and in subclasses what it needs.
/// </summary>
public class MissionParam
{
    public int hashId;
}
