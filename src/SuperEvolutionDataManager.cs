using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Which pokemons can super-evolve (Resources/SuperEvolutionDataManager.json): a species, the
/// species it becomes, the level it needs and the item it takes.
/// </summary>
public class SuperEvolutionDataManager : MonoSingleton<SuperEvolutionDataManager>
{
    [Serializable]
    public class SuperEvolution
    {
        public int pokemonId;
        public int superId;
        public int lv;
        public int itemId;
    }

    public List<SuperEvolution> database;

    public void Init()
    {
        TextAsset text = Resources.Load<TextAsset>("SuperEvolutionDataManager");
        database = JObject.Parse(text.text)["database"].ToObject<List<SuperEvolution>>();
    }

    public static List<PokemonData> GetSuperEvolvablePkms()
    {
        if (Instance.database == null)
        {
            Instance.Init();
        }
        GameData gd = DataManager.I.currData;
        return gd.GetPokemons().FindAll(p => Instance.database.Exists(s => s.pokemonId == p.hashId && p.lv >= s.lv && gd.HasItem(s.itemId)));
    }
}
