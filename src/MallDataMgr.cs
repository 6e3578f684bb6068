/*
 * Asset holding all shop rows, with linear lookups by group, by item id (first match or all
 * matches) and by hashId. Each call returns a new list, but the list holds the asset's own Mall
 * instances, so edits to a returned row change the loaded data.
 */
using UnityEngine;
using System.Collections.Generic;

public class MallDataMgr : ScriptableObject
{
    [SerializeField]
    List<Mall> mallList;

    public List<Mall> GetMallsByGroup(Mall.GroupType type)
    {
        List<Mall> res = new List<Mall>();
        int count = mallList.Count;
        for (int i = 0, c = count; i < c; i++)
        {
            if (mallList[i].group == type)
            {
                res.Add(mallList[i]);
            }
        }
        return res;
    }

    public Mall GetMallByItemId(int itemId)
    {
        // Returns the first row for the item in list order, or null; GetMallsByItemId returns
        // every such row.
        foreach (Mall mall in mallList)
        {
            if (mall.itemId == itemId)
            {
                return mall;
            }
        }

        return null;
    }

    public List<Mall> GetMallsByItemId(int itemId)
    {
        List<Mall> res = new List<Mall>();
        int count = mallList.Count;

        for (int i = 0, c = count; i < c; i++)
        {
            Mall mall = mallList[i];
            if (mall.itemId == itemId)
            {
                res.Add(mall);
            }
        }

        return res;
    }

    /// <summary>
    /// mallId is compared against hashId, and null is returned when no row has it.
    /// </summary>
    public Mall GetMallByHashId(int mallId)
    {
        int count = mallList.Count;
        for (int i = 0, c = count; i < c; i++)
        {
            Mall mall = mallList[i];
            if (mall.hashId == mallId)
            {
                return mall;
            }
        }

        return null;
    }
}
