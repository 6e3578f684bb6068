using UnityEngine;

/// <summary>
/// Feeding pokemons: the lead pokemon gains exp as the player walks (PokemonData.CalFeedExp,
/// from InstanceHolder every 100 steps).
/// </summary>
public class PokemonFeedMgr : MonoSingleton<PokemonFeedMgr>
{
    public void Init()
    {
        // Nothing to load: the exp comes with the steps.
    }
}
