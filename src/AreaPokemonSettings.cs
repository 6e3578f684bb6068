using System;
using System.Collections.Generic;

/// <summary>
/// The wild pokemons of an area: how often they attack in its grass, caves and water, and which
/// AI pokemons come (PokemonMgr.GetPokemonAIInArea).
/// </summary>
[Serializable]
public class AreaPokemonSettings
{
    public GameAreaType area;
    /// <summary>
    /// Chance of a battle per step (0..1).
    /// </summary>
    public float odds;
    /// <summary>
    /// Chance in percent that a rare pokemon comes, on its days.
    /// </summary>
    public float rareOdds;
    /// <summary>
    /// The days of the week (0 = Sunday) on which the rare pokemons come.
    /// </summary>
    public List<int> rareDays = new List<int>();
    /// <summary>
    /// odds[fight check type] is the weight of the AI in grass (1), caves (2), water (3).
    /// </summary>
    public List<AIPairOdds> pokemons = new List<AIPairOdds>();
    /// <summary>
    /// odds[0] is the weight of the rare AI.
    /// </summary>
    public List<AIPairOdds> rarePokemons = new List<AIPairOdds>();
}
