/*
 * Asset holding every lottery award row. GetLotteryAward collects, in list order, each row whose
 * boxAwardId matches into a new list, which is empty when none match. The rows are the asset's own
 * instances, not clones.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryAwardDataMgr : ScriptableObject
{
    [SerializeField]
    List<LotteryAward> awardList;

    public List<LotteryAward> GetLotteryAward(int boxAwardId)
    {
        int count = awardList.Count;
        List<LotteryAward> res = new List<LotteryAward>();
        for (int i = 0; i < count; i++)
        {
            if (awardList[i].boxAwardId == boxAwardId)
            {
                res.Add(awardList[i]);
            }
        }

        return res;
    }
}
