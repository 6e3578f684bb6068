/*
 * Wraps one row of the item table and gives its localized name and description from the row's
 * keys. ApplyUsingInLottery books an award into the save: gold, exp and diamonds go to their
 * counters, and any other item goes to the bag. ApplyUsingInPanel, which subclasses replace,
 * applies a Farm item to the field in front of the player.
 */
using UnityEngine;

/// <summary>
/// An item of the item table, with what using it does.
/// </summary>
public class Item
{
    /// <summary>
    /// Ids of the items that are kept as counters rather than bag entries; see ApplyUsingInLottery.
    /// </summary>
    public const int GoldId = 4001;
    public const int ExpId = 4002;
    public const int DiamondId = 4003;

    public ItemDataInDB database;

    public string GetName()
    {
        return Localization.Get(database.nameKey);
    }

    public string GetDesc()
    {
        return Localization.Get(database.descKey);
    }

    public void ApplyUsingInLottery(int amount)
    {
        GameData gd = DataManager.I.currData;
        switch (database.hashId)
        {
            case GoldId:
                gd.ChangeGold(amount);
                break;
            case ExpId:
                gd.exp2 += amount;
                break;
            case DiamondId:
                gd.ChangeDiamond(amount);
                break;
            default:
                gd.UpdateItemAmount(database.hashId, amount);
                break;
        }
    }

    public virtual void ApplyUsingInPanel()
    {
        if (database.type != "Farm")
        {
            Debug.LogWarning("[Error] item " + database.hashId + " cannot be used here");
            return;
        }
        FruitLandData land;
        FruitLandMgr.FindFruitLandData(out land);
        if (land == null)
        {
            return;
        }
        // A param above zero is water added to humidity, e.g. a param of 1500 on a humidity of
        // 3000 gives 4500, which passes FruitLandMgr's dry threshold of 4000; zero or below marks
        // the field as fertilized.
        float water = database.param;
        // The change is applied one frame later, to the land object captured now.
        LogicHelper.WaitOneFrame(() =>
        {
            if (water > 0)
            {
                land.humidity += (int)water;
            }
            else
            {
                land.usedFertilizer = true;
            }
        });
    }
}
