/*
 * Serializable pair of an AI id and its list of per-pole odds.
 */
using System.Collections.Generic;

[System.Serializable]
public class AIPairOdds
{
    public int aiId;    //AI精灵的ID
    public List<int> odds = new List<int>();    //出现的几率
}
