/*
 * Singleton front for lottery data. Init loads the box and award assets from Resources, and the
 * getters forward to them, so Init must run before any lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryManager : MonoSingleton<LotteryManager>
{
    LotteryDataMgr dataMgr;

    LotteryAwardDataMgr awardDataMgr;

    public void Init()
    {
        // The null checks make repeated Init calls reuse the assets already loaded.
        if (dataMgr == null)
        {
            this.dataMgr = Resources.Load<LotteryDataMgr>("LotteryDataMgr");
        }

        if (awardDataMgr == null)
        {
            awardDataMgr = Resources.Load<LotteryAwardDataMgr>("LotteryAwardDataMgr");
        }
    }

    public Lottery_box GetBox(int id)
    {
        return dataMgr.GetBox(id);
    }

    public List<LotteryAward> GetLotteryAward(int boxAwardId)
    {
        return awardDataMgr.GetLotteryAward(boxAwardId);
    }
}
