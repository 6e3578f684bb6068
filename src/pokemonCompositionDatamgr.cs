using UnityEngine;

/// <summary>
/// The pokemon-composition table: per level bracket [comLv1, comLv2], the weight, the odds in
/// percent, the gold and the most stones.
/// </summary>
public class pokemonCompositionDatamgr : MonoBehaviour
{
    [SerializeField]
    private int[] comLv1 = { 1, 30, 60 };
    [SerializeField]
    private int[] comLv2 = { 30, 60, 100 };
    [SerializeField]
    private float[] lvWeightedFactor = { 1f, 1.5f, 2f };
    [SerializeField]
    private int[] upComProbability = { 30, 20, 10 };
    [SerializeField]
    private int[] goldConsume = { 1000, 3000, 6000 };
    [SerializeField]
    private int[] upComStoneMax = { 3, 5, 8 };

    public int[] GetPokemonComLv1()
    {
        return comLv1;
    }

    public int[] GetPokemonComLv2()
    {
        return comLv2;
    }

    public float[] GetLvWeightedFactor()
    {
        return lvWeightedFactor;
    }

    public int[] GetUpComProbability()
    {
        return upComProbability;
    }

    public int[] GetGoldConsume()
    {
        return goldConsume;
    }

    public int[] GetUpComStoneMax()
    {
        return upComStoneMax;
    }
}
