/// <summary>
/// An item that changes a pokemon's temper.
/// </summary>
public class TemperCard : Item
{
    public bool UseTemperCard(PokemonData pkm)
    {
        throw new System.NotImplementedException();
    }
}
