/*
 * Keeps the fruit fields in memory as a list of FruitLandData and stores that list in PlayerPrefs
 * as text. Init must run first to read the list back. FindFruitLandData looks up the record of the
 * tile in front of the player, or creates one. TryClickFruitLand picks the seed or fertilizer
 * screen from that record, and toPlant writes a seed into it and saves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The fruit fields: planting seeds and using water and fertilizer on the field before the player.
/// A field is the tile the player faces; the fields are kept in PlayerPrefs ("FruitLands").
/// </summary>
public class FruitLandMgr : MonoSingleton<FruitLandMgr>
{
    private const string PrefsKey = "FruitLands";

    private List<FruitLandData> lands = new List<FruitLandData>();

    public void Init()
    {
        lands.Clear();
        string saved = PlayerPrefs.GetString(PrefsKey, "");
        // Each field is one ';'-separated record of five ','-separated parts in the order Save
        // writes them: landId, seedId, plantTime, humidity, then 1 or 0 for fertilizer; a record
        // with fewer parts or a non-number throws.
        foreach (string line in saved.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] f = line.Split(',');
            lands.Add(new FruitLandData()
            {
                landId = int.Parse(f[0]),
                seedId = int.Parse(f[1]),
                plantTime = f[2],
                humidity = int.Parse(f[3]),
                usedFertilizer = f[4] == "1",
            });
        }
    }

    public void Save()
    {
        List<string> lines = lands.ConvertAll(l => string.Join(",", l.landId, l.seedId, l.plantTime, l.humidity, l.usedFertilizer ? 1 : 0));
        PlayerPrefs.SetString(PrefsKey, string.Join(";", lines));
    }

    public static bool TryClickFruitLand()
    {
        FruitLandData land;
        FindFruitLandData(out land);
        // A seedId of 0 marks an empty field, including a record that FindFruitLandData has just
        // created.
        if (land.seedId == 0)
        {
            Panel_Control.Instance.isInstanceSeed = true;
            GameUIControl.Instance.LoadUI("Panel_UseItems").GetComponent<Panel_UseItems>().UseSeed(Localization.Get("k_fruit_planted"), land);
        }
        else
        {
            // A humidity below 4000 shows the dry text; confirming either message opens the
            // fertilizer screen.
            string state = Localization.Get(land.humidity < 4000 ? "k_fruit_dry" : "k_fruit_growing");
            UISingleton<UIConfirmationBox>.Instance.Show(state, () =>
            {
                GameUIControl.Instance.LoadUI("Panel_UseItems").GetComponent<Panel_UseItems>().UseFertilizer();
            });
        }
        return true;
    }

    public static void FindFruitLandData(out FruitLandData data)
    {
        int x, y;
        PlayerControl.Instance.GetForwardPoint(out x, out y);
        // The tile is packed as x*1000+y, e.g. tile (12, 34) gives 12034; distinct tiles get
        // distinct ids only while y stays within 0..999.
        int id = x * 1000 + y;
        data = Instance.lands.Find(l => l.landId == id);
        // A tile with no record gets an empty one that is added to the list at once, so the next
        // Save writes it too.
        if (data == null)
        {
            data = new FruitLandData() { landId = id };
            Instance.lands.Add(data);
        }
    }

    public void toPlant(int itemId, string text, FruitLandData land)
    {
        land.seedId = itemId;
        // The planting time is stored as a round-trip ISO 8601 string in the invariant culture.
        land.plantTime = DateTime.Now.ToString("o", CultureInfo.InvariantCulture);
        land.humidity = 0;
        land.usedFertilizer = false;
        // One seed is taken from the bag before the fields are saved.
        DataManager.I.currData.UpdateItemAmount(itemId, -1);
        Save();
        GameUIControl.Instance.ShowTips(true, text);
    }
}
