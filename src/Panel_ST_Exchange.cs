/*
 * Builds one label row per exchange offer and sells an offer for gold when its row is clicked.
 * ST_ExchangeManager keeps the offers in the parallel lists itemIds, amounts and prices, and both
 * Show and Buy read them at the same index.
 */
using UnityEngine;

/// <summary>
/// The time-space tower's exchange shop: a row per offer of ST_ExchangeManager; clicking a row buys
/// it with gold through the save.
/// </summary>
public class Panel_ST_Exchange : MonoBehaviour
{
    [SerializeField]
    private UITable table;
    [SerializeField]
    private GameObject btnBack;

    void Awake()
    {
        UIEventListener.Get(btnBack).onClick = go => GameUIControl.Instance.DeletePanel(gameObject);
    }

    public void Show()
    {
        // Existing rows are destroyed before the rebuild, so Show can be called again.
        foreach (Transform row in table.transform)
        {
            Destroy(row.gameObject);
        }
        ST_ExchangeManager shop = ST_ExchangeManager.Instance;
        for (int i = 0; i < shop.itemIds.Count; i++)
        {
            int index = i;
            GameObject row = NGUITools.AddChild(table.gameObject);
            row.name = "row" + i;
            // The localized format receives the item name, amount and price as {0}, {1} and {2}.
            row.AddComponent<UILabel>().text = string.Format(Localization.Get("k900030"),
                ItemMgr.Instance.GetItem(shop.itemIds[i]).GetName(), shop.amounts[i], shop.prices[i]);
            UIEventListener.Get(row).onClick = go => Buy(index);
        }
        table.Reposition();
    }

    private void Buy(int index)
    {
        ST_ExchangeManager shop = ST_ExchangeManager.Instance;
        GameData data = DataManager.I.currData;
        // Not enough gold shows a tip and changes nothing. Otherwise the gold is taken, the items
        // are added, the award is shown and the save is written.
        if (data.GetGold() < shop.prices[index])
        {
            MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k900027"));
            return;
        }
        data.ChangeGold(-shop.prices[index]);
        data.UpdateItemAmount(shop.itemIds[index], shop.amounts[index]);
        Item item = ItemMgr.Instance.GetItem(shop.itemIds[index]);
        MonoSingleton<GetAwardsManager>.Instance.SetAwardsItem(shop.amounts[index], item.database.icon, item.GetName(), shop.itemIds[index]);
        DataManager.I.TrySaveGameData(null);
    }
}
