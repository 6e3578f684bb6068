/// <summary>
/// What an NPC is for.
/// </summary>
public enum RoleFunType
{
    Normal,
    Fight,
}
