/// <summary>
/// An NPC on the map, placed from its NPCLoadData; talking to it opens its dialog and its battleState decides what follows.
/// </summary>
public class NPCBase : RoleBase
{
    public string nameKey;
    public NPCLoadData loadData;

    public void ApproachRole(PlayerControl player)
    {
        throw new System.NotImplementedException();
    }
}
