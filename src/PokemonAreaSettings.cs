using System;
using System.Collections.Generic;

/// <summary>
/// The wild pokemons of an area: how often they attack in its grass, caves and water, and which
/// AI pokemons come (PokemonMgr.GetPokemonAIInArea). The rare days are counted by the server's
/// time, which the update notice fetches (GetStampTime), or this machine's until it has.
/// </summary>
[Serializable]
public class PokemonAreaSettings
{
    /// <summary>
    /// The server's time (unix milliseconds), 0 until it is known.
    /// </summary>
    public static long stampTime;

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

    /// <summary>
    /// Keeps the server's time from the time server's reply "0=&lt;unix milliseconds&gt;".
    /// </summary>
    public void GetStampTime(string body)
    {
        long ms;
        if (!string.IsNullOrEmpty(body) && body.Length > 2 && long.TryParse(body.Substring(2), out ms))
        {
            stampTime = ms;
        }
    }

    /// <summary>
    /// Today's day of the week (0 = Sunday).
    /// </summary>
    public static int Today()
    {
        return (int)(stampTime > 0 ? DateTimeOffset.FromUnixTimeMilliseconds(stampTime).LocalDateTime : DateTime.Now).DayOfWeek;
    }
}
