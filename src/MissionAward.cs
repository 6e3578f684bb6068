/*
 * Describes one configured reward and grants it to the current save data. TryGetNoShowAward
 * applies the amount according to awardType and records a display name as a side effect; TryGet
 * calls it and, on success, also reports the reward to GetAwardsManager for display. GetAwardName
 * therefore returns null until a grant has run on this instance.
 */
using System.Collections.Generic;
/// <summary>
/// 獎勵
/// </summary>
[System.Serializable]
public class MissionAward
{
    public AwardType awardType;             // 獎勵類型
    /// <summary>
    /// 獎勵id
    /// 當 獎勵類型 為 金幣 鑽石 球球 學點 時此欄位作废
    /// </summary>
    public int hashId;
    /// <summary>
    /// data can not be empty but hashId is.
    /// </summary>
    public List<int> data;                  // 附加獎勵參數, 可能會需要 Icon, PokemonId, ItemId....

    public string icon;
    public string titleKey;

    /// <summary>
    /// Filled only by TryGetNoShowAward; stays null for an unknown type or an unresolved item.
    /// </summary>
    private string awardName = null;

    public bool TryGet(int amount)
    {
        bool ret = TryGetNoShowAward(amount);
        // The first data entry is passed along as the displayed id, and 0 when data is null or
        // empty.
        int itemId = 0;
        if (null != data)
        {
            if (data.Count > 0)
            {
                itemId = data[0];
            }
        }
        if (ret)
        {
            MonoSingleton<GetAwardsManager>.Instance.SetAwardsItem(amount, icon, awardName, itemId);
        }
        return ret;
    }
    public bool TryGetNoShowAward(int amount)
    {
        switch (awardType)
        {
            case AwardType.Gold:
                {
                    DataManager.I.currData.ChangeGold(amount);
                    awardName = Localization.Get("k80001");
                }
                break;
            case AwardType.Exp:
                {
                    DataManager.I.currData.exp2 += amount;
                    awardName = Localization.Get("k80002");
                }
                break;
            case AwardType.Diamond:
                {
                    DataManager.I.currData.ChangeDiamond(amount);
                    awardName = Localization.Get("k80003");
                }
                break;
            case AwardType.Item:
                {
                    // Item and Pokemon read data[0], so for these types data must hold the id.
                    int itemId = data[0];
                    Item item = MonoSingleton<ItemMgr>.Instance.GetItem(itemId);
                    if (null != item)
                    {
                        awardName = item.GetName();
                        DataManager.I.currData.UpdateItemAmount(itemId, amount);
                    }
                    else
                    {
                        // An unknown item grants nothing and returns false, so TryGet shows
                        // nothing.
                        return false;
                    }
                }
                break;
            case AwardType.Pokemon:
                {
                    int pkmId = data[0];
                    PokemonDataInDB pkm = PokemonMgr.Instance.GetPokemonDataInDB(pkmId);
                    if (null != pkm)
                    {
                        awardName = pkm.GetName();
                        // Creates amount separate Pokémon, each from RandomPokemon, and lets each
                        // try to learn a new skill before capture; an id not found in PokemonMgr
                        // still returns true.
                        for (int i = 0; i < amount; i += 1)
                        {
                            PokemonData pd = pkm.RandomPokemon(1);
                            if (null != pd)
                            {
                                pd.TryLearnNewSkill();
                                DataManager.I.currData.CapturePokemon(pd);
                            }
                        }
                    }
                }
                break;
            case AwardType.AcPoint:
                {
                    awardName = Localization.Get("k80004");
                    DataManager.I.currData.achiPoint += amount;
                }
                break;
            default:
                {
                    // Any other type is logged with hashId and reported as a failure.
                    UnityEngine.Debug.LogWarning("undefined award, hashId = " + hashId);
                    return false;
                }
        }
        return true;
    }
    public string GetAwardName()
    {
        return awardName;
    }
}
