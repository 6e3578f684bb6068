/*
 * Reads the "database" array from the JSON and builds one Item for each row, picking the subclass
 * from the row's type, so ApplyUsingInPanel dispatches to that class. GetItem loads the table on
 * first use if Init has not run, and returns null for an unknown id.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The item table (Resources/ItemMgr.json): GetItem makes the Item for an id.
/// </summary>
public class ItemMgr : MonoSingleton<ItemMgr>
{
    private Dictionary<int, Item> items;

    public void Init()
    {
        items = new Dictionary<int, Item>();
        TextAsset text = Resources.Load<TextAsset>("ItemMgr");
        // The text must hold a "database" array whose entries map onto ItemDataInDB.
        foreach (ItemDataInDB db in JObject.Parse(text.text)["database"].ToObject<List<ItemDataInDB>>())
        {
            Item item;
            switch (db.type)
            {
                case "TemperCard":
                    item = new TemperCard();
                    break;
                case "FishingPole":
                    item = new FishingPole();
                    break;
                default:
                    item = new Item();
                    break;
            }
            item.database = db;
            // A later row with the same hashId replaces the earlier one.
            items[db.hashId] = item;
        }
    }

    public Item GetItem(int hashId)
    {
        if (items == null)
        {
            Init();
        }
        Item item;
        return items.TryGetValue(hashId, out item) ? item : null;
    }
}
