global using PokemonMgr = Pokemon.PokemonMgr;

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
                    _instance = Resources.Load<PokemonMgr>("PokemonMgr");
                }
                return _instance;
            }
        }

        public PokemonDataInDB GetPokemonDataInDB(int hashId)
        {
            throw new System.NotImplementedException();
        }

        public string GetPkmName(int aiId)
        {
            throw new System.NotImplementedException();
        }

        public string GetPkmHeadImage(int aiId)
        {
            throw new System.NotImplementedException();
        }

        public PokemonAISettings GetPokemonAISettings(int aiId)
        {
            throw new System.NotImplementedException();
        }

        public int GetPokemonAIInArea(GameAreaType area, bool rare, int fcType)
        {
            throw new System.NotImplementedException();
        }

        public float GetOddsInArea(GameAreaType area, bool rare = false)
        {
            throw new System.NotImplementedException();
        }

        public bool IsCurrentWeek(GameAreaType area, int date)
        {
            throw new System.NotImplementedException();
        }
    }
}
