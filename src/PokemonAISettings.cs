/*
 * Serializable AI settings for one wild or trainer creature. They resolve its equipped skills into
 * cloned skill data and pick one of up to three skill orders at random. They also roll its level
 * from one fixed value or an inclusive range. GoldFall and ItemFall roll the drops: gold by a 0..1
 * chance, and items either by a per-item percent or by a weighted pick across a list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PokemonAISettings
{
    public int hashId;
    public int pokemonId;
    public List<int> pokemonLv;
    public int attribute2;
    public List<int> skillEquiped;
    public List<int> skillOrder;
    public List<int> skillOrder1;
    public List<int> skillOrder2;
    public int recoverPP;
    public GoldFall goldFall;
    public List<ItemFall> itemFallList;
    public int itemFallType = 1;
    /// <summary>
    /// 获取技能列表，是装备了的技能，返回的顺序的大小和装备数量是一样的
    /// </summary>
    /// <returns></returns>
    public List<SkillData> GetSkillEquiped()
    {
        List<SkillData> skills = new List<SkillData>();
        for(int i = 0, imax = skillEquiped.Count; i < imax; i++)
        {
            // Each found skill is cloned, so changes made in battle do not touch the database
            // copy; a missing ID is skipped with a warning, so the list can be shorter than
            // skillEquiped.
            SkillDataInDB db = SkillDataMgr.Instance.GetData(skillEquiped[i]);
            if(db != null )
            {
                skills.Add(db.GetSkillData().Clone());
            }
            else
            {
                UnityEngine.Debug.LogWarning("[Error] not find skill database, skillEquiped[" + i + "] = " + skillEquiped[i]);
            }
        }

        return skills;
    }

    /// <summary>
    /// 获取技能使用的顺序，顺序中保存的是技能列表的编号
    /// </summary>
    /// <returns></returns>
    public List<int> GetSkillOrder()
    {
        List<int> ret = new List<int>();
        List<List<int>> list = new List<List<int>>();
        // Only the non-empty order lists take part, so one list with content is always chosen and
        // two lists with content each get half the chance.
        if(skillOrder.Count > 0)
        {
            list.Add(skillOrder);
        }

        if(skillOrder1.Count > 0)
        {
            list.Add(skillOrder1);
        }

        if(skillOrder2.Count > 0)
        {
            list.Add(skillOrder2);
        }

        int count = list.Count;
        if (count > 0)
        {
            // The chosen list is copied into a new list, which the caller may change freely; with
            // no orders at all the result is empty.
            ret.AddRange(list[UnityEngine.Random.Range(0, count)]);
        }
        else
        {
            Debug.LogWarning("[Error] 精灵AI的技能顺序没有？");
        }

        return ret;
    }

    public int GetPokemonLv()
    {
        int count = pokemonLv.Count;
        if(count == 1)
        {
            return pokemonLv[0];
        }
        else if ( count == 2)
        {
            // Unity's int Random.Range excludes the upper bound, hence the +1: levels [5, 8] give
            // 5, 6, 7 or 8.
            return UnityEngine.Random.Range(pokemonLv[0], pokemonLv[1] + 1);
        }
        else
        {
            UnityEngine.Debug.LogWarning("[Error] 长度必须为1或2");
        }
        // Any length other than 1 or 2 falls back to level 100.
        return 100;
    }

    public int GetMaxLv()
    {
        int count = pokemonLv.Count;
        if(count == 1)
        {
            return pokemonLv[0];
        }
        else if (count == 2)
        {
            return pokemonLv[1];
        }
        else
        {
            UnityEngine.Debug.LogWarning("[Error] 长度必须为1或2");
        }
        return 100;
    }
}

[System.Serializable]
public class GoldFall
{
    public float odds;
    public int minCount = 1;
    public int maxCount = 1;

    public GoldFall(float _odds,int _minCount,int _maxCount)
    {
        odds = _odds;
        minCount = _minCount;
        maxCount = _maxCount;
    }

    public int GetGold()
    {
        int num = 0;
        // odds is a 0..1 fraction; a 0.25 chance drops between minCount and maxCount gold, both
        // bounds included.
        if (UnityEngine.Random.value <= odds)
        {
            num = UnityEngine.Random.Range(minCount, maxCount + 1);
        }
        return num;
    }
}

[System.Serializable]
public class ItemFall
{
    public int odds;
    public int itemID;
    public int minCount;
    public int maxCount;

    private int tempValueMin;
    private int tempValueMax;

    public int curRandomValue;
    // 概率
    public ItemFall(int _odds, int _itemID, int _minCount, int _maxCount)
    {
        odds = _odds;
        itemID = _itemID;
        minCount = _minCount;
        maxCount = _maxCount;
    }

    public int GetItem()
    {
        int num = 0;
        // Here odds is a percent, so 40 means a 0.4 chance.
        if (UnityEngine.Random.value <= odds/100f)
        {
            num = UnityEngine.Random.Range(minCount, maxCount + 1);
        }
        return num;
    }

    public static ItemFall GetItem(List<ItemFall> itemFallList)
    {
        // Gives each item a run of integers as wide as its odds: odds 30 and 70 cover 1..30 and
        // 31..100.
        int randomValue = 0;        
        for (int i = 0; i < itemFallList.Count; i++)
        {
            ItemFall itemFall = itemFallList[i];

            // These bounds are kept on the item objects themselves, so the same list must not be
            // rolled by two callers at once.
            itemFall.tempValueMin = randomValue+1;
            randomValue += itemFall.odds;
            itemFall.tempValueMax = randomValue;
        }

        // The roll is uniform over 1..total; an item with odds 0 gets an empty run and can never
        // be picked.
        int value = UnityEngine.Random.Range(1, randomValue + 1);

        for (int i = 0; i < itemFallList.Count; i++)
        {
            ItemFall itemFall = itemFallList[i];
            if (value >= itemFall.tempValueMin && value <= itemFall.tempValueMax)
            {
                int lastValue = UnityEngine.Random.Range(itemFall.minCount, itemFall.maxCount + 1);
                // The rolled count is kept on the shared item, so the caller reads curRandomValue
                // from the returned object.
                itemFall.curRandomValue = lastValue;
                return itemFall;
            }
        }

        // Reached only when nothing matches, for example with an empty list, where Range(1, 1)
        // gives 1 and no run contains it.
        return null;
    }
}
