/*
 * Picks a fished AI id for an area. Each pole type reads its own column of percent odds. Entries
 * are scanned from last to first and their odds added up until the random roll falls under the
 * total. For odds 10 and 30 read backwards, a roll of 0.35 fails the first 0.30 and hits at 0.40;
 * a roll past the whole sum gives -1.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FishingSettings
{
    public int areaId;  //场景ID
    public List<AIPairOdds> setttings = new List<AIPairOdds>(); //设置

    public int GetAIId(FishingPole.Enums type)
    {
        int idx = 0;
        switch(type)
        {
            case FishingPole.Enums.Shabby:
                idx = 0;
                break;
            case FishingPole.Enums.Nice:
                idx = 1;
                break;
            case FishingPole.Enums.Best:
                idx = 2;
                break;
        }
        float rd = UnityEngine.Random.value;
        float val = 0;
        // Each odds value is a percent, so it is scaled by 0.01 to compare with Random.value.
        for(int i = setttings.Count - 1; i >= 0; --i)   //收益最低的放置在最后，所以从最大值开始找
        {
            AIPairOdds pair = setttings[i];
            val += 0.01f * pair.odds[idx];

            if(rd < val)
                return pair.aiId;
        }
        return -1;  //如果都没有满足的，就返回 -1，表示钓空了
    }
}
