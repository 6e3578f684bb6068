using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which pokemons can super-evolve.
/// </summary>
public class SuperEvolutionDataManager : MonoSingleton<SuperEvolutionDataManager>
{
    public void Init()
    {
        throw new System.NotImplementedException();
    }

    public static List<PokemonData> GetSuperEvolvablePkms()
    {
        throw new System.NotImplementedException();
    }
}
