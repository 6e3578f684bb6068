/*
 * Chooses composition parameters for pokemonUImgr.pairPoke's level from the tables in
 * pokemonCompositionDatamgr. It publishes them in static fields and then calls EnableProbabilty.
 * Start caches both components from this GameObject, so loopBiao has to run after Start.
 */
using UnityEngine;

public class loopscript : MonoBehaviour
{
    /// <summary>
    /// Holds 5 until loopBiao overwrites it.
    /// </summary>
    public static int UpComGaiLv = 5;//合成概率的值

    public static float LvWeightedFactor;//默认比重
    public static int GoldConsume;//品质转换金币消耗量
    public static int UpupComStoneCount;//合成最大值
    pokemonCompositionDatamgr dataMgr;

    pokemonUImgr uiMgr;

    void Start()
    {
        uiMgr = GetComponent<pokemonUImgr>();
        dataMgr = transform.GetComponent<pokemonCompositionDatamgr>();
    }
    public void loopBiao()
    {
        // Band i matches a level strictly between Lv1[i] and Lv2[i], or equal to either bound.
        // Nothing breaks out of the loop, so a later match overwrites an earlier one. For example,
        // level 10 with Lv2[0]=10 and Lv1[1]=10 ends up with band 1's values.
        for (int i = 0; i < dataMgr.GetPokemonComLv2().Length  - 1; i++)
        {
            if (dataMgr.GetPokemonComLv1()[i] < pokemonUImgr.pairPoke.lv
                &&
                pokemonUImgr.pairPoke.lv < dataMgr.GetPokemonComLv2()[i])
            {
                LvWeightedFactor = dataMgr.GetLvWeightedFactor()[i];
                UpComGaiLv = dataMgr.GetUpComProbability()[i];
                GoldConsume = dataMgr.GetGoldConsume()[i];
                UpupComStoneCount = dataMgr.GetUpComStoneMax()[i];
            }
            else
            {
                // Level 100 takes the last table entry and stops the loop.
                if (pokemonUImgr.pairPoke.lv == 100)
                {
                    LvWeightedFactor = dataMgr.GetLvWeightedFactor()[dataMgr.GetPokemonComLv2().Length - 1];
                    UpComGaiLv = dataMgr.GetUpComProbability()[dataMgr.GetPokemonComLv2().Length - 1];
                    GoldConsume = dataMgr.GetGoldConsume()[dataMgr.GetPokemonComLv2().Length - 1];
                    UpupComStoneCount = dataMgr.GetUpComStoneMax()[dataMgr.GetPokemonComLv2().Length - 1];

                    break;
                }
                if(pokemonUImgr.pairPoke.lv == dataMgr.GetPokemonComLv1()[i] ||
                    pokemonUImgr.pairPoke.lv == dataMgr.GetPokemonComLv2()[i])
                    {
                    LvWeightedFactor = dataMgr.GetLvWeightedFactor()[i];
                    UpComGaiLv = dataMgr.GetUpComProbability()[i];
                    GoldConsume = dataMgr.GetGoldConsume()[i];
                    UpupComStoneCount = dataMgr.GetUpComStoneMax()[i];
                }

            }
        }
        // Called even when no band matched; in that case the statics keep their previous values.
        uiMgr.EnableProbabilty();
    
    }
}
