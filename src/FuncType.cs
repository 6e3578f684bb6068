/// <summary>
/// A mission's goal.
/// </summary>
public enum FuncType
{
    None,
    TalkToNPC,
    FightToNPC,
    DefeatPokemons,
    CollectItems,
}
