/*
 * Loads one shared asset from Resources and answers lookups on its species, AI, area, fishing and
 * exp lists, each through a linear Find. GetPokemonAIInArea draws a weighted random AI id for an
 * area. It uses the rare list when asked and that list is not empty, and otherwise the normal list
 * at a column chosen by fcType. Misses return null, -1, 0 or false, while GetExpSettings falls
 * back to its first entry.
 */
global using PokemonMgr = Pokemon.PokemonMgr;

using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pokemon
{
    /// <summary>
    /// The pokemon species, their AI settings and the wild pokemons of each area (Resources/PokemonMgr.json).
    /// </summary>
    public class PokemonMgr : ScriptableObject
    {
        private static PokemonMgr _instance;

        public static PokemonMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The asset loads on first access; if Resources finds no asset by this name,
                    // _instance stays null and the next access tries again.
                    _instance = Resources.Load<PokemonMgr>("PokemonMgr");
                }
                return _instance;
            }
        }

        public List<PokemonDataInDB> database = new List<PokemonDataInDB>();
        public List<PokemonAISettings> aiSettings = new List<PokemonAISettings>();
        public List<PokemonAreaSettings> areaSettings = new List<PokemonAreaSettings>();
        public List<FishingSettings> fishingSettings = new List<FishingSettings>();
        public List<ExpSettings> expSettings = new List<ExpSettings>();

        public PokemonDataInDB GetPokemonDataInDB(int hashId)
        {
            return database.Find(p => p.hashId == hashId);
        }

        public string GetPkmName(int hashId)
        {
            PokemonDataInDB db = GetPokemonDataInDB(hashId);
            return db == null ? string.Empty : db.GetName();
        }

        public string GetPkmHeadImage(int hashId)
        {
            // The image name comes from the id less 10000, so hashId 10025 gives "moster_head25".
            return "moster_head" + (hashId - 10000);
        }

        public PokemonAISettings GetPokemonAISettings(int aiId)
        {
            return aiSettings.Find(a => a.hashId == aiId);
        }

        public ExpSettings GetExpSettings(ExpRare rare)
        {
            // With no match this returns the first entry, and it throws
            // ArgumentOutOfRangeException when expSettings is empty.
            return expSettings.Find(e => e.expRare == rare) ?? expSettings[0];
        }

        public int GetPokemonAIInArea(GameAreaType area, bool rare, int fcType)
        {
            PokemonAreaSettings settings = areaSettings.Find(s => s.area == area);
            if (settings == null)
            {
                return -1;
            }
            List<AIPairOdds> list = rare && settings.rarePokemons.Count > 0 ? settings.rarePokemons : settings.pokemons;
            // The rare list always reads weight column 0, and the normal list reads column fcType;
            // an entry with no weight at that column counts as 0.
            int index = list == settings.rarePokemons ? 0 : fcType;
            int total = 0;
            foreach (AIPairOdds p in list)
            {
                total += index < p.odds.Count ? p.odds[index] : 0;
            }
            if (total <= 0)
            {
                return -1;
            }
            // This is a weighted draw: with weights 30, 50 and 20 the total is 100 and roll is 0
            // to 99. A roll of 45 leaves 15 after the first entry, then goes below zero on the
            // second, which is returned.
            int roll = UnityEngine.Random.Range(0, total);
            foreach (AIPairOdds p in list)
            {
                roll -= index < p.odds.Count ? p.odds[index] : 0;
                if (roll < 0)
                {
                    return p.aiId;
                }
            }
            return -1;
        }

        public int GetFishingAIInArea(GameAreaType area, FishingPole.Enums pole)
        {
            FishingSettings settings = fishingSettings.Find(s => s.areaId == (int)area);
            return settings == null ? -1 : settings.GetAIId(pole);
        }

        public float GetOddsInArea(GameAreaType area, bool rare = false)
        {
            PokemonAreaSettings settings = areaSettings.Find(s => s.area == area);
            if (settings == null)
            {
                return 0;
            }
            return rare ? settings.rareOdds : settings.odds;
        }

        public bool IsCurrentWeek(GameAreaType area, int date)
        {
            PokemonAreaSettings settings = areaSettings.Find(s => s.area == area);
            if (settings == null)
            {
                return false;
            }
            // A negative date means today, taken as a DayOfWeek number from the server stamp or
            // local clock, with Sunday as 0.
            return settings.rareDays.Contains(date >= 0 ? date : PokemonAreaSettings.Today());
        }
    }
}
