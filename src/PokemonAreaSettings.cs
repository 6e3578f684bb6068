using System;
using System.Collections.Generic;

/// <summary>
/// The wild pokemons of an area and how often they come; rare days follow the server's time.
/// </summary>
[Serializable]
public class PokemonAreaSettings
{
    public static long stampTime;

    public GameAreaType area;
    public float odds;
    public float rareOdds;
    public List<int> rareDays = new List<int>();
    public List<AIPairOdds> pokemons = new List<AIPairOdds>();
    public List<AIPairOdds> rarePokemons = new List<AIPairOdds>();

    public void GetStampTime(string body)
    {
        long ms;
        if (!string.IsNullOrEmpty(body) && body.Length > 2 && long.TryParse(body.Substring(2), out ms))
        {
            stampTime = ms;
        }
    }

    public static int Today()
    {
        return (int)(stampTime > 0 ? DateTimeOffset.FromUnixTimeMilliseconds(stampTime).LocalDateTime : DateTime.Now).DayOfWeek;
    }
}
