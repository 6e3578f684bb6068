using System;

/// <summary>
/// An item in the bag: its id and how many.
/// </summary>
[Serializable]
public class ItemData
{
    public int hashId;
    public int amount;

    public Item Get()
    {
        return ItemMgr.Instance.GetItem(hashId);
    }

    public string GetItemIconName()
    {
        return Get().database.icon;
    }
}
