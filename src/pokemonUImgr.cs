using UnityEngine;

/// <summary>
/// The pokemon-composition panel: the pair picked, and its odds shown.
/// </summary>
public class pokemonUImgr : MonoBehaviour
{
    public static PokemonData pairPoke;

    public void EnableProbabilty()
    {
        throw new System.NotImplementedException();
    }
}
