/*
 * Holds one species row from the data table, with its localization keys, art, base stats, exp
 * curve and learnable skills, and builds new PokemonData from it. RandomPokemon clamps the level
 * to the exp table of the row's expRare and rolls each individual value and the temper at random.
 * Only then does it let the new data learn skills and reset its HP and PP.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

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
    public ExpRare expRare = ExpRare.A;
    public int baseExp = 10;
    public PokemonAbility struggling = new PokemonAbility();
    public List<ActiveLearnSkill> skills = new List<ActiveLearnSkill>();

    public string GetName()
    {
        return Localization.Get(nameKey);
    }

    public string GetDesc()
    {
        return Localization.Get(descKey);
    }

    public PokemonData RandomPokemon(int lv)
    {
        PokemonData pd = new PokemonData();
        pd.hashId = hashId;
        // The top level is one more than the number of entries in the exp table, so a table of 99
        // entries allows levels 1 to 100. GetExpSettings falls back to its first table when no
        // table matches expRare.
        pd.lv = Mathf.Clamp(lv, 1, PokemonMgr.Instance.GetExpSettings(expRare).data.Count + 1);
        // The int overload of Random.Range excludes its max, so each individual value runs from 0
        // to MaxIndividual inclusive, while the temper below runs from 0 to TemperCount - 1.
        pd.individual.health = UnityEngine.Random.Range(0, PokemonData.MaxIndividual + 1);
        pd.individual.attack = UnityEngine.Random.Range(0, PokemonData.MaxIndividual + 1);
        pd.individual.defence = UnityEngine.Random.Range(0, PokemonData.MaxIndividual + 1);
        pd.individual.specificAttack = UnityEngine.Random.Range(0, PokemonData.MaxIndividual + 1);
        pd.individual.specificDefence = UnityEngine.Random.Range(0, PokemonData.MaxIndividual + 1);
        pd.individual.speed = UnityEngine.Random.Range(0, PokemonData.MaxIndividual + 1);
        pd.temper = UnityEngine.Random.Range(0, PokemonData.TemperCount);
        pd.TryLearnNewSkill();
        pd.ResetHpAndPP();
        return pd;
    }
}
