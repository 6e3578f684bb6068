/// <summary>
/// A mission param carrying a pokemon down a side quest's chain.
/// </summary>
public class PokemonTrans : MissionParam
{
    public PokemonData pokemon;
}
