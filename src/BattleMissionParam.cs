/// <summary>
/// A mission param sent by an NPC the player talked to or battled.
/// </summary>
public class BattleMissionParam : MissionParam
{
    public NPCBase npc;
}
