/*
 * Singleton front for shop data. Init loads the MallDataMgr asset from Resources, and the lookups
 * forward to it, so Init must run first. GetItemsByGroup also resolves each row's item.
 */
using UnityEngine;
using System.Collections.Generic;

public class MallManager : MonoSingleton<MallManager>
{
    MallDataMgr dataMgr;

    public void Init()
    {
        // The null check makes repeated Init calls reuse the asset already loaded.
        if (this.dataMgr == null)
        {
            this.dataMgr = Resources.Load<MallDataMgr>("MallDataMgr");
        }
    }

    public List<Mall> GetMallsByGroup(Mall.GroupType type)
    {
        return this.dataMgr.GetMallsByGroup(type);
    }

    public List<Item> GetItemsByGroup(Mall.GroupType type)
    {
        List<Mall> mallList = this.GetMallsByGroup(type);

        List<Item> res = new List<Item>();

        for (int i = 0, c = mallList.Count; i < c; i++)
        {
            Item item = mallList[i].GetItem();
            // Rows whose item cannot be found are logged with their item and mall ids and then
            // skipped. The result can therefore be shorter than the group's row list, and its
            // indexes no longer line up with it.
            if (item == null)
            {
                Debug.LogWarning("[Error] 没有物品，ItemId = " + mallList[i].itemId + ", MallId = " + mallList[i].hashId);
                continue;
            }
            res.Add(item);
        }

        return res;
    }

    public Mall GetMallByItemId(int itemId)
    {
        return this.dataMgr.GetMallByItemId(itemId);
    }

    public List<Mall> GetMallsByItemId(int itemId)
    {
        return this.dataMgr.GetMallsByItemId(itemId);
    }

    public Mall GetMallByHashId(int mallId)
    {
        return this.dataMgr.GetMallByHashId(mallId);
    }
}
