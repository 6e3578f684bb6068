/*
 * Lists the mall entries of one group and sells them. Tab buttons, named after groups, rebuild the
 * list for their group, and enabling the panel rebuilds the last group. The back button closes the
 * panel and hides the money bar. Buy takes gold or diamonds from the save when the balance covers
 * the price and sends every other pay type to in-app billing; Give then applies the item, saves
 * and shows a tip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mall: the entries of a group, bought with gold, diamonds or (through billing) real money.
/// </summary>
public class Panel_Mall : UISingleton<Panel_Mall>
{
    public static bool openbg;

    [SerializeField]
    private UITable table;
    [SerializeField]
    private UIMallItem itemPrefab;
    [SerializeField]
    private UIMallDiamondItem diamondPrefab;
    [SerializeField]
    private List<GameObject> btnTabs;
    [SerializeField]
    private GameObject btnBack;

    /// <summary>
    /// The group shown last, rebuilt again on each OnEnable.
    /// </summary>
    private Mall.GroupType group = Mall.GroupType.GiftPackage;
    private List<GameObject> rows = new List<GameObject>();

    void Awake()
    {
        itemPrefab.gameObject.SetActive(false);
        diamondPrefab.gameObject.SetActive(false);
        foreach (GameObject tab in btnTabs)
        {
            // Tab names must match Mall.GroupType members exactly, because Enum.Parse throws on
            // any other name.
            Mall.GroupType g = (Mall.GroupType)Enum.Parse(typeof(Mall.GroupType), tab.name);
            UIEventListener.Get(tab).onClick = go => Show(g, true);
        }
        UIEventListener.Get(btnBack).onClick = go => Show(group, false);
    }

    void OnEnable()
    {
        Show(group, true);
    }

    public void Show(Mall.GroupType group, bool show)
    {
        if (!show)
        {
            GameUIControl.Instance.DeletePanel(gameObject);
            UISingleton<Panel_Money>.Instance.Show(false, 0f);
            return;
        }
        this.group = group;
        foreach (GameObject row in rows)
        {
            Destroy(row);
        }
        rows.Clear();

        List<Mall> malls = MallManager.Instance.GetMallsByGroup(group);
        for (int i = 0; i < malls.Count; i++)
        {
            // The diamond recharge group uses its own row prefab; every other group uses the item
            // row.
            GameObject row = group == Mall.GroupType.DiamondRecharge ? AddDiamondRow(malls[i]) : AddItemRow(malls[i]);
            // Zero-padded so that names compare like the indices: row 2 becomes "002", which sorts
            // before "010".
            row.name = i.ToString("D3");
            rows.Add(row);
        }
        table.Reposition();
    }

    GameObject AddItemRow(Mall mall)
    {
        UIMallItem ui = NGUITools.AddChild(table.gameObject, itemPrefab.gameObject).GetComponent<UIMallItem>();
        ui.gameObject.SetActive(true);
        Item item = mall.GetItem();
        ui.HashId = mall.itemId;
        ui.SetPayTypeIcon(mall.buyType);
        // Real-money rows show the store price after a dollar sign; gold and diamond rows show
        // payAmount as a whole number.
        if (mall.buyType == Mall.TypeForBuy.RMB)
        {
            ui.SetPayAmount("$" + mall.price_Android_HK);
        }
        else
        {
            ui.SetPayAmount((int)mall.payAmount);
        }
        ui.SetItemName(item.GetName() + " x" + mall.amount);
        ui.SetItemDes(item.GetDesc());
        ui.SetLabBuy(Localization.Get("ui_mall_buy"));
        ui.SetDownLab(false, 0);
        ui.SetIcon(item.database.icon);
        UIEventListener.Get(ui.btn_buy).onClick = go => Buy(mall);
        return ui.gameObject;
    }

    GameObject AddDiamondRow(Mall mall)
    {
        UIMallDiamondItem ui = NGUITools.AddChild(table.gameObject, diamondPrefab.gameObject).GetComponent<UIMallDiamondItem>();
        ui.gameObject.SetActive(true);
        Item item = mall.GetItem();
        ui.payCountForBuy = mall.price_Android_HK;
        ui.SetPanelCount();
        ui.lab_titleName.text = item.GetName() + " x" + mall.amount;
        ui.lab_Des.text = item.GetDesc();
        UIEventListener.Get(ui.btn_BuyDiamond).onClick = go => Buy(mall);
        return ui.gameObject;
    }

    public void Buy(Mall mall)
    {
        GameData data = DataManager.I.currData;
        int pay = (int)mall.payAmount;
        // Gold and Diamond are paid from the save. The default branch sends every other buy type,
        // RMB included, through billing.
        switch (mall.buyType)
        {
            case Mall.TypeForBuy.Gold:
                // A short balance shows a tip and changes nothing; otherwise the price is taken
                // before the item is given.
                if (data.GetGold() < pay)
                {
                    GetAwardsManager.Instance.SetMallTips(Localization.Get("ui_mall_no_gold"));
                    return;
                }
                data.ChangeGold(-pay);
                Give(mall);
                break;
            case Mall.TypeForBuy.Diamond:
                if (data.GetDiamond() < pay)
                {
                    GetAwardsManager.Instance.SetMallTips(Localization.Get("ui_mall_no_diamond"));
                    return;
                }
                data.ChangeDiamond(-pay);
                Give(mall);
                break;
            default:
                // Give runs only when the billing callback reports payment; an unpaid result only
                // shows a tip.
                OpenIABHandler.Instance.Purchase(OpenIABHandler.GetSku(mall), paid =>
                {
                    if (paid)
                    {
                        Give(mall);
                    }
                    else
                    {
                        GetAwardsManager.Instance.SetMallTips(Localization.Get("ui_mall_unpaid"));
                    }
                });
                break;
        }
    }

    void Give(Mall mall)
    {
        Item item = mall.GetItem();
        // Applies the mall's amount of the item, then saves at once, so the spent currency and the
        // new item are stored in the same save.
        item.ApplyUsingInLottery((int)mall.amount);
        DataManager.I.TrySaveGameData(null);
        GetAwardsManager.Instance.SetMallTips(string.Format(Localization.Get("ui_mall_bought"), item.GetName(), (int)mall.amount));
    }
}
