/*
 * Serializable shop row holding the item it sells, the currency and price, its shop group, the
 * amount granted and a separate Android price field. GetItem resolves the item through ItemMgr by
 * itemId.
 */
using UnityEngine;

[System.Serializable]
public class Mall
{
    public enum TypeForBuy
    {
        RMB = 0,
        Gold = 4001,
        Diamond = 4003,
    }

    public enum GroupType
    {
        None,
        GiftPackage,
        Boutique,
        CheapGoods,
        DiamondRecharge,
        PreferentialActivities,
        SkillBook,
        Fuzhu,
        Card
    }

    public int hashId;
    public int itemId;

    /// <summary>
    /// Rows default to diamond payment unless the data sets another type.
    /// </summary>
    public TypeForBuy buyType = TypeForBuy.Diamond;
    public HideValue payAmount = 0;

    public GroupType group;

    public HideValue amount = 0;

    public Item GetItem()
    {
        return ItemMgr.Instance.GetItem(this.itemId);
    }

    public float price_Android_HK;
}
