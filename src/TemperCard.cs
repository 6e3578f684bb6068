/// <summary>
/// An item that changes a pokemon's temper: to the one it names (param), or to another at random (param -1).
/// </summary>
public class TemperCard : Item
{
    public bool UseTemperCard(PokemonData pkm)
    {
        if (pkm == null)
        {
            return false;
        }
        int temper = (int)database.param;
        if (temper < 0)
        {
            temper = UnityEngine.Random.Range(0, PokemonData.TemperCount - 1);
            if (temper >= pkm.temper)
            {
                temper++;
            }
        }
        if (temper == pkm.temper || temper >= PokemonData.TemperCount)
        {
            return false;
        }
        pkm.temper = temper;
        return true;
    }
}
