using UnityEngine;

/// <summary>
/// Feeding pokemons.
/// </summary>
public class PokemonFeedMgr : MonoSingleton<PokemonFeedMgr>
{
    public void Init()
    {
        throw new System.NotImplementedException();
    }
}
