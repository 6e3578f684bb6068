/*
 * Builds the two sides of a battle as lists of BattlePkm. The player's side comes from the saved
 * party, kept in order and placed on the left. The AI side comes from AI settings ids, placed on
 * the right, each with its level, skills, second attribute and skill order. The challenge variant
 * scales every party pokemon's stats, and NextAlive picks the first pokemon that is neither dead
 * nor captured.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A side of a battle: its pokemons, and whether the player or the AI picks its actions.
/// </summary>
public class BattlePlayer
{
    public List<BattlePkm> pokemons = new List<BattlePkm>();

    public static BattlePlayer GenerateSelfPlayer()
    {
        BattlePlayer player = new BattlePlayer();
        List<PokemonData> party = DataManager.I.currData.GetPokemons();
        for (int i = 0; i < party.Count; i++)
        {
            BattlePkm pkm = BattlePkm.GeneratePokemon(party[i], true);
            player.pokemons.Add(pkm);
        }
        return player;
    }

    public static BattlePlayer GenerateAIPlayer(List<int> aiIds, bool rare)
    {
        BattlePlayer player = new BattlePlayer();
        foreach (int aiId in aiIds)
        {
            // An id without settings is skipped after a warning, so the side may hold fewer
            // pokemons than ids, or none at all.
            BattlePkm pkm = GenerateAIPokemon(aiId);
            if (pkm != null)
            {
                player.pokemons.Add(pkm);
            }
        }
        return player;
    }

    public static BattlePlayer GenerateCelestialMonsterChallangeSelfPlayer(float statScale, string monsterName)
    {
        BattlePlayer player = GenerateSelfPlayer();
        foreach (BattlePkm pkm in player.pokemons)
        {
            // Every party pokemon's stats and health are multiplied by statScale.
            pkm.ScaleStats(statScale);
        }
        return player;
    }

    public static BattlePlayer GenerateCelestialMonsterPlayer(List<int> aiIds, bool rare)
    {
        return GenerateAIPlayer(aiIds, rare);
    }

    private static BattlePkm GenerateAIPokemon(int aiId)
    {
        PokemonAISettings settings = PokemonMgr.Instance.GetPokemonAISettings(aiId);
        if (settings == null)
        {
            Debug.LogWarning("[Error] no AI settings, aiId = " + aiId);
            return null;
        }
        // Creates a random pokemon of the species at the level from the settings, then replaces
        // its equipped skills with the list from the settings.
        PokemonData data = PokemonMgr.Instance.GetPokemonDataInDB(settings.pokemonId).RandomPokemon(settings.GetPokemonLv());
        data.skillEquiped = settings.GetSkillEquiped();
        BattlePkm pkm = BattlePkm.GeneratePokemon(data, false);
        pkm.pmAiSettingID = aiId;
        pkm.attribute2 = settings.attribute2;
        pkm.skillOrder = settings.GetSkillOrder();
        return pkm;
    }

    public BattlePkm NextAlive()
    {
        // Returns null when every pokemon is dead or captured.
        return pokemons.Find(p => !p.deaded && !p.captured);
    }
}
