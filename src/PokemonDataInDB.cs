using System;

/// <summary>
/// A pokemon species in the data table.
/// </summary>
[Serializable]
public class PokemonDataInDB
{
    public int hashId;
    public string nameKey;
    public string descKey;
    public string icon;
    public string image;
    public int attribute;
    public PokemonAbility baseAbility = new PokemonAbility();

    public string GetName()
    {
        throw new System.NotImplementedException();
    }

    public string GetDesc()
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// A new pokemon of this species at this level.
    /// </summary>
    public PokemonData RandomPokemon(int lv)
    {
        throw new System.NotImplementedException();
    }
}
