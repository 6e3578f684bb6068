/*
 * Lists the temper items in the player's bag and lets the player use one on UIAbilityMenu.current.
 * Open activates the panel and runs UpdatePanel, which creates one UITemperItem row per bag entry
 * and fills its labels. It then loads the icons into group 503 asynchronously; the load callback
 * fills itemIds and assigns the icons. Pressing accept on a row asks for confirmation, uses the
 * TemperCard and decrements the stock, and removes the row once none is left. After a successful
 * use, ShowTips closes the panel, plays UITemperAnim and shows a result box that either reopens
 * the panel or offers the mall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class UITemperBlock : MonoSingleton<UITemperBlock>
{
    #region common

    /// <summary>
    /// Format string filled with the pokemon's name and its temper value in ShowTips.
    /// </summary>
    public const string TipKey = "k8044";

    /// <summary>
    /// Texture group shared with UITemperItem for loading, reading and unloading the icons.
    /// </summary>
    public const int ItemIconGroup = 503;

    [SerializeField]
    private GameObject root;

    #endregion
    #region table

    /// <summary>
    /// the scrollview to show the list of temper items
    /// </summary>
    [SerializeField]
    private UIScrollView sv;
    /// <summary>
    /// the table to show the items
    /// </summary>
    [SerializeField]
    private UITable table;
    /// <summary>
    /// item template
    /// </summary>
    [SerializeField]
    private GameObject prefab;

    #endregion

    #region back button

    /// <summary>
    /// back button
    /// </summary>
    [SerializeField]
    private GameObject btnBack;

    #endregion

    /// <summary>
    /// UI items that show the temperItems
    /// </summary>
    List<UITemperItem> items = new List<UITemperItem>();

    /// <summary>
    /// Filled only inside the icon-load callback. ClickBtnAccept reads it by the same index as
    /// items.
    /// </summary>
    List<int> itemIds = new List<int>();

    /// <summary>
    /// selected index of items
    /// </summary>
    int selected = -1;

    void Awake()
    {
        UIEventListener.Get(btnBack).onClick = ClickButtonBack;
    }

    /// <summary>
    /// Closing hides the panel, releases the textures, destroys the rows and refreshes the ability
    /// menu.
    /// </summary>
    void ClickButtonBack(GameObject go)
    {
        root.SetActive(false);
        Release();
        DestroyTableChild();
        UIAbilityMenu.Instance.UpdatePanel();
    }

    /// <summary>
    /// Open the panel
    /// </summary>
    public void Open()
    {
        root.SetActive(true);
        UpdatePanel();
    }

    /// <summary>
    /// Update the list of items to show by accessing the items in the database
    /// </summary>
    public void UpdatePanel()
    {
        // Only the list is cleared here; old rows are destroyed by the back and ShowTips paths
        // before the panel opens again.
        items.Clear();
        List<ItemData> temperItemsInBag = DataManager.I.currData.GetTemperItems();

        //生成item
        for (int i = 0, imax = temperItemsInBag.Count; i < imax; i++)
        {
            // Row index i matches bag index i; the accept handler relies on this to find the row.
            items.Add(NGUITools.AddChild(table.gameObject, prefab).GetComponent<UITemperItem>());
            UITemperItem item = items[i];
            UIEventListener.Get(item.accept).onClick = ClickBtnAccept;
            item.num.text = Convert.ToString(temperItemsInBag[i].amount);
            item.temperName.text = temperItemsInBag[i].Get().GetName();
            item.temperDescript.text = temperItemsInBag[i].Get().GetDesc();
        }

        //refresh display
        table.Reposition(); 
        sv.ResetPosition();

        //更改图标
        itemIds.Clear();
        List<string> icons = new List<string>();
        for (int i = 0, imax = temperItemsInBag.Count; i < imax; i++)
        {
            icons.Add(temperItemsInBag[i].Get().database.icon);
        }
        // The callback runs after the icons are loaded, so the rows get their textures only then.
        ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(icons, ItemIconGroup, () =>
        {
            int itemId = 0;
            for (int i = 0, imax = temperItemsInBag.Count; i < imax; i++)
            {
                itemId = i < imax ? temperItemsInBag[i].hashId : -1;
                if (itemId > 0)
                {
                    // Only positive ids are recorded; an id of 0 just logs a warning.
                    itemIds.Add(temperItemsInBag[i].hashId);
                }
                else if (itemId == 0)
                {
                    Debug.LogWarning("[Error] item id = 0");
                }
                items[i].UpdatePanel(itemId);
            }
        });
    }

    /// <summary>
    /// 使用物品
    /// </summary>
    void ClickBtnAccept(GameObject go)
    {
        // The accept button is a child of its row, so the row is found through the button's
        // parent.
        GameObject row = go.transform.parent.gameObject;
        UITemperItem temperitem = go.transform.parent.GetComponent<UITemperItem>();
        int selected = items.IndexOf(temperitem);
        if (selected < 0)
        {
            return;
        }

        // Runs only if the player confirms. It re-checks the stock held at that moment before
        // using the card.
        Action onAccept = () =>
        {
            int itemId = itemIds[selected];
            if (itemId > 0 && DataManager.I.currData.GetItemAmount(itemId, false) > 0)
            {
                bool useSuccess = false;
                TemperCard item = ItemMgr.Instance.GetItem(itemId) as TemperCard;
                if (item != null)
                {
                    // The stock is decremented only when UseTemperCard reports success.
                    useSuccess = item.UseTemperCard(UIAbilityMenu.current);
                    if (useSuccess)
                    {
                        DataManager.I.currData.UpdateItemAmount(itemId, -1);
                    }
                }

                // A row is removed once no bag entry with this id and a positive amount remains.
                // It is removed from both lists so their indexes stay aligned.
                if (!DataManager.I.currData.GetTemperItems().Exists(d => d.hashId == itemId && d.amount > 0))
                {
                    Destroy(row);
                    items.Remove(temperitem);
                    itemIds.RemoveAt(selected);
                }

                if (useSuccess)
                {
                    StartCoroutine(ShowTips());
                }
            }
        };

        // Confirmation box: the accept action on yes, nothing on no.
        UIConfirmationBox.Instance.Show(Localization.Get("k6016"), Localization.Get("k8008"), Localization.Get("k8007"), onAccept, null);
    }
    

    /// <summary>
    /// select an Item
    /// </summary>
    public bool SelectItem(UITemperItem ui)
    {
        int index = items.IndexOf(ui);
        // An index not found, or past the end of itemIds, gives -1 and a false result.
        selected = index < itemIds.Count ? index : -1;
        return selected >= 0;
    }

    void OnDestroy()
    {
        _instance = null;
        Release();
    }

    /// <summary>
    /// Clears every row's texture before unloading the shared icon group. The null check covers a
    /// missing texture manager during destroy.
    /// </summary>
    public void Release()
    {
        for (int i = 0, imax = items.Count; i < imax; i++)
        {
            items[i].Release();
        }
        if (ResourceMgr<Texture, TextureMgr>.Instance != null)
        {
            ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(ItemIconGroup);
        }
    }

    public void DestroyTableChild()
    {
        var trans = table.transform;
        // Iterates from the last child down, destroying every row under the table.
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            Destroy(trans.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// After 0.1 s, offers the mall. On yes it shows the money panel, loads the mall on its
    /// Boutique group and deletes this panel's object.
    /// </summary>
    IEnumerator OpenShop()
    {
        yield return new WaitForSeconds(0.1f);

        UIConfirmationBox.Instance.Show(Localization.Get("k8061"), Localization.Get("k8062"), Localization.Get("k8007"), () =>
        {

            Panel_Money.Instance.Show(true, 0);
            GameUIControl.Instance.LoadUINP(GameUIType.panel_Mall, (GameObject ui) =>
            {
                Panel_Mall.Instance.Show(Mall.GroupType.Boutique, true);
                GameUIControl.Instance.DeletePanel(this.gameObject);
            });

        }, null);
    }

    /// <summary>
    /// After 0.1 s, closes and clears the panel, then plays the animation and shows the result. Yes
    /// reopens the panel if temper items remain, otherwise it offers the shop; the other button
    /// refreshes the ability menu.
    /// </summary>
    IEnumerator ShowTips()
    {
        yield return new WaitForSeconds(0.1f);
        root.SetActive(false);
        DestroyTableChild();
        Release();
        //播放释然动画
        UITemperAnim.Instance.Play(() =>
        {
            UIConfirmationBox.Instance.Show(
            string.Format(Localization.Get(TipKey), UIAbilityMenu.current.GetDatabase().GetName(), UIAbilityMenu.current.GetTemper()),
            Localization.Get("k8043"),
            Localization.Get("k8008"), () =>
            {
                if (DataManager.I.currData.HasTemperItems())
                {
                    this.Open();
                }
                else
                {
                    StartCoroutine(OpenShop());
                }
            }, UIAbilityMenu.Instance.UpdatePanel);
        });
    }
}
