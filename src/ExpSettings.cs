/*
 * Sums per-level experience costs between two levels. fromLv 3 and toLv 5 add data[2] and data[3];
 * levels start at 1, and a from level at or above the to level yields 0.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ExpSettings
{
    public ExpRare expRare = ExpRare.A;
    public List<int> data = new List<int>();

    public int GetExp(int fromLv, int toLv)
    {
        if(fromLv >= toLv)
        {
            UnityEngine.Debug.LogWarning("[Error] toLv must bigger than fromLv, fromLv = " + fromLv + ", toLv = " + toLv);
            return 0;
        }

        int exp = 0;
        for (int i = fromLv; i < toLv; i++) //UI上表示的toLv为达到这个级别的经验，所以为小于
        {
            exp += data[i - 1];  //减1是精灵的等级必须由1开始
        }
        return exp;
    }
}
