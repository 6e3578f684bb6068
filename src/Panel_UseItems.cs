/*
 * Pop-up item picker with three modes: fishing rods, seeds for a given fruit land, and items from
 * the fertilizer list for the current land. Each Use method clones the iconDes template once for
 * every inventory entry whose id is in that mode's list. It then sizes the backdrop with SetSize
 * and binds a click handler to each clone. A click finds its item by the clone's position in btns,
 * acts on it, clears a Panel_Control flag and deletes the panel through GameUIControl. The static
 * Instance is valid from Awake until OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 钓鱼、除虫、种子
/// </summary>
public class Panel_UseItems : MonoBehaviour
{
    private AudioManager audioMgr;
    [SerializeField]
    private GameObject bg;
    [SerializeField]
    private UITable tab;
    [SerializeField]
    private UIScrollView sv;
    [SerializeField]
    private UISprite iconDes;
    [SerializeField]
    private GameObject closeBgBtn;

    /// <summary>
    /// Button order follows these lists, not inventory order, so a button's index in btns matches
    /// its index in useItemId.
    /// </summary>
    List<int> fishingRodIdList = new List<int>() { 3051, 3052, 3053 };
    List<int> seedIdList = new List<int>() { 3132, 3133, 3131 };
    List<int> fertilizerIdList = new List<int>() { 3127, 3128, 3129, 3130, 3131 };
    Item useItem;
    ItemData itemData;
    FishingPole fishingPole;

    public static Panel_UseItems Instance { get; private set; }
    private void Awake()
    {
        Instance = this;
        audioMgr = ResourceMgr<AudioClip, AudioManager>.Instance;
    }
    private void Start()
    {
        // Closing through the backdrop clears both Panel_Control flags, whichever mode opened the
        // panel, because this handler cannot tell which one did.
        UIEventListener.Get(closeBgBtn).onClick = (go) => {

            Panel_Control.Instance.isInstanceFishingRod = false;
            Panel_Control.Instance.isInstanceSeed = false;
            GameUIControl.Instance.DeletePanel(this.gameObject);
        };
    }
    private void OnDestroy() {
        Instance = null;
    }

    /// <summary>
    /// 用鱼竿
    /// </summary>
    public void UseFishingRod()
    {
        int fishingRodId1 = 3051;
        int fishingRodId2 = 3052;
        int fishingRodId3 = 3053;
        int amount1 = DataManager.I.currData.GetItemAmount(fishingRodId1);
        int amount2 = DataManager.I.currData.GetItemAmount(fishingRodId2);
        int amount3 = DataManager.I.currData.GetItemAmount(fishingRodId3);

        // When none of the three rods is held, the panel removes itself at once and no buttons are
        // built.
        if (amount1 <= 0 && amount2 <= 0 && amount3 <= 0)
        {
            Panel_Control.Instance.isInstanceFishingRod = false;
            GameUIControl.Instance.DeletePanel(this.gameObject);
            return;
        }

        bg.SetActive(true);
        // iconDes is the template. It is switched on while cloning so each NGUITools.AddChild copy
        // comes out active with the icon just assigned, and it is hidden again once the loop ends.
        iconDes.gameObject.SetActive(true);
        List<GameObject> btns = new List<GameObject>();
        GameData data = DataManager.I.currData;
        List<int> useItemId = new List<int>();

        // Outer loop over the wanted ids, inner loop over inventory. Each matching inventory entry
        // adds one id and one cloned button, keeping useItemId and btns in step.
        for (int i = 0; i < fishingRodIdList.Count; i++)
        {
            for (int j = 0; j < data.items.Count; j++)
            {
                if (fishingRodIdList[i] == data.items[j].hashId)
                {
                    useItemId.Add(fishingRodIdList[i]);
                    iconDes.spriteName = MonoSingleton<ItemMgr>.Instance.GetItem(fishingRodIdList[i]).database.icon;
                    btns.Add(NGUITools.AddChild(tab.gameObject, iconDes.gameObject));
                }
            }
        }

        iconDes.gameObject.SetActive(false);
        // Click handlers index this list with the clicked button's position in btns.
        List<ItemData> itemList = data.GetItems(useItemId);
        // The backdrop must be resized before the table is laid out and the scroll view reset, so
        // the new width is used.
        SetSize(useItemId);
        tab.Reposition();
        sv.ResetPosition();

        foreach (var go in btns)
        {
            UIEventListener.Get(go).onClick = (_go) =>
            {
                audioMgr.ClickPlay(SoundType.Click);
                // The clicked clone's position in btns selects which item is applied.
                useItem = itemList[btns.IndexOf(_go)].Get();
                useItem.ApplyUsingInPanel();
                Panel_Control.Instance.isInstanceFishingRod = false;
                GameUIControl.Instance.DeletePanel(this.gameObject);

            };
        }
    }
    /// <summary>
    /// 播种
    /// </summary>
    public void UseSeed(string tips,FruitLandData land)
    {
        bg.SetActive(true);
        iconDes.gameObject.SetActive(true);
        List<GameObject> btns = new List<GameObject>();
        GameData data = DataManager.I.currData;
        List<int> useItemId = new List<int>();

        for (int i = 0; i < seedIdList.Count; i++)
        {
            for (int j = 0; j < data.items.Count; j++)
            {
                if (seedIdList[i] == data.items[j].hashId)
                {
                    useItemId.Add(seedIdList[i]);
                    iconDes.spriteName = MonoSingleton<ItemMgr>.Instance.GetItem(seedIdList[i]).database.icon;
                    btns.Add(NGUITools.AddChild(tab.gameObject, iconDes.gameObject));
                }
            }
        }
        iconDes.gameObject.SetActive(false);
        SetSize(useItemId);
        tab.Reposition();
        sv.ResetPosition();

        foreach (var go in btns)
        {
            UIEventListener.Get(go).onClick = (_go) =>
            {
                audioMgr.ClickPlay(SoundType.Click);
                // Seeds are not applied here. The chosen id, the tip text and the land go to
                // FruitLandMgr.toPlant.
                MonoSingleton<FruitLandMgr>.Instance.toPlant(useItemId[btns.IndexOf(_go)],tips,land);

                Panel_Control.Instance.isInstanceSeed = false;
                GameUIControl.Instance.DeletePanel(this.gameObject);

            };
        }
    }

    /// <summary>
    /// 播撒农药、除虫剂
    /// </summary>
    public void UseFertilizer()
    {
        FruitLandData landData;
        int result = 0;
        // The loop breaks on the first held id, so result ends as 0 or 1 and only says whether any
        // listed item is owned.
        for (int i = 0; i < fertilizerIdList.Count; i++)
        {
            var id = fertilizerIdList[i];
            if (DataManager.I.currData.HasItem(id))
            {
                result++;
                break;
            }
        }
        Debug.Log("result="+result);
        if (result == 0)
        {
            Debug.Log("沒有物品");
            MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k900033"));
            return;
        }
        // landData is fetched once, when the panel opens, and the click handlers below read it
        // later.
        FruitLandMgr.FindFruitLandData(out landData);
        bg.SetActive(true);
        iconDes.gameObject.SetActive(true);
        List<GameObject> btns = new List<GameObject>();
        GameData data = DataManager.I.currData;
        List<int> useItemId = new List<int>();

        for (int i = 0; i < fertilizerIdList.Count; i++)
        {
            for (int j = 0; j < data.items.Count; j++)
            {
                if (fertilizerIdList[i] == data.items[j].hashId)
                {
                    useItemId.Add(fertilizerIdList[i]);
                    iconDes.spriteName = MonoSingleton<ItemMgr>.Instance.GetItem(fertilizerIdList[i]).database.icon;
                    btns.Add(NGUITools.AddChild(tab.gameObject, iconDes.gameObject));
                }
            }
        }
        iconDes.gameObject.SetActive(false);
        List<ItemData> itemList = data.GetItems(useItemId);
        SetSize(useItemId);
        tab.Reposition();
        sv.ResetPosition();

        foreach (var go in btns)
        {
            UIEventListener.Get(go).onClick = (_go) =>
            {
                audioMgr.ClickPlay(SoundType.Click);
                useItem = itemList[btns.IndexOf(_go)].Get();
                useItem.ApplyUsingInPanel();
                // Ids other than 3131 lose one unit only if the land has not used fertilizer. Id
                // 3131 loses one only while humidity is below 4000. For example, humidity 3500
                // deducts one and 4200 deducts nothing.
                if (!landData.usedFertilizer&&useItemId[btns.IndexOf(_go)]!=3131)
                {
                    DataManager.I.currData.UpdateItemAmount(useItemId[btns.IndexOf(_go)], -1);
                }
                if (landData.humidity < 4000 && useItemId[btns.IndexOf(_go)] == 3131)
                {
                    DataManager.I.currData.UpdateItemAmount(useItemId[btns.IndexOf(_go)], -1);
                }
                Panel_Control.Instance.isInstanceSeed = false;
                GameUIControl.Instance.DeletePanel(this.gameObject);

            };
        }
    }

    /// <summary>
    /// 设置背包大小
    /// </summary>
    private void SetSize(List<int> useItemId)
    {
        int count = useItemId.Count;
        // The width is 100 per button, so three buttons give a backdrop 300 wide.
        int width = count * 100;
        bg.GetComponent<UISprite>().width = width;
        bg.GetComponent<UISprite>().UpdateAnchors();
    }
}
