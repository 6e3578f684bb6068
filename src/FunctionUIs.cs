/// <summary>
/// Screens an NPC's dialog can open.
/// </summary>
public enum FunctionUIs
{
    None,
    PokeStore,
}
