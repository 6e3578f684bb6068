using UnityEngine;

/// <summary>
/// The pokemon-composition table: level brackets and, per bracket, weight, odds, gold and stones.
/// </summary>
public class pokemonCompositionDatamgr : MonoBehaviour
{
    public int[] GetPokemonComLv1()
    {
        throw new System.NotImplementedException();
    }

    public int[] GetPokemonComLv2()
    {
        throw new System.NotImplementedException();
    }

    public float[] GetLvWeightedFactor()
    {
        throw new System.NotImplementedException();
    }

    public int[] GetUpComProbability()
    {
        throw new System.NotImplementedException();
    }

    public int[] GetGoldConsume()
    {
        throw new System.NotImplementedException();
    }

    public int[] GetUpComStoneMax()
    {
        throw new System.NotImplementedException();
    }
}
