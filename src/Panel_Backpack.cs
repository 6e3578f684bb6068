/*
 * The bag panel. Each time it is enabled it rebuilds two NGUI tables from hidden template rows:
 * one row per item the player holds, and one row per blending recipe showing held and needed
 * material counts. Clicking a recipe row calls Make, which checks and consumes the materials,
 * rolls for success, saves and rebuilds both tables. The recipe area is shown or hidden every
 * frame to follow the static OpenBPrec.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bag panel: the items in the bag with their amounts, and in the recipe mode the blending recipes.
/// </summary>
public class Panel_Backpack : MonoBehaviour
{
    public static bool OpenBPrec;

    [SerializeField]
    private UITable table;
    [SerializeField]
    private GameObject prefab;
    [SerializeField]
    private GameObject recRoot;
    [SerializeField]
    private UITable recTable;
    [SerializeField]
    private GameObject recPrefab;
    [SerializeField]
    private GameObject btnBack;

    private List<ItemCompositonInData> recipes;

    void Awake()
    {
        // The templates are hidden; the table rows are active clones of them.
        prefab.SetActive(false);
        recPrefab.SetActive(false);
        recipes = Resources.Load<ItemCompositonDataMgr>("ItemCompositonDataMgr").database;
        UIEventListener.Get(btnBack).onClick = go =>
        {
            GameUIControl.Instance.DeletePanel(gameObject);
            UISingleton<Panel_Money>.Instance.Show(false, 0f);
        };
    }

    void OnEnable()
    {
        UpdatePanel();
    }

    void Update()
    {
        // the opener sets the mode after the panel is built
        recRoot.SetActive(OpenBPrec);
    }

    public void UpdatePanel()
    {
        foreach (Transform row in table.transform)
        {
            // The item template lives inside the table, so it is skipped. The other rows are
            // deactivated before Destroy, because Destroy only takes effect at the end of the
            // frame and Reposition would otherwise still lay them out.
            if (row.gameObject != prefab)
            {
                row.gameObject.SetActive(false);
                Destroy(row.gameObject);
            }
        }
        foreach (ItemData item in DataManager.I.currData.items)
        {
            // Items with an amount of zero or less stay in the data but get no row.
            if (item.amount <= 0)
            {
                continue;
            }
            GameObject row = NGUITools.AddChild(table.gameObject, prefab);
            row.name = item.hashId.ToString();
            row.SetActive(true);
            row.transform.Find("name").GetComponent<UILabel>().text = item.Get().GetName();
            row.transform.Find("num").GetComponent<UILabel>().text = item.amount.ToString();
        }
        table.Reposition();

        foreach (Transform row in recTable.transform)
        {
            row.gameObject.SetActive(false);
            Destroy(row.gameObject);
        }
        foreach (ItemCompositonInData rec in recipes)
        {
            GameObject row = NGUITools.AddChild(recTable.gameObject, recPrefab);
            row.name = "rec" + rec.SuccessItemID;
            row.SetActive(true);
            row.transform.Find("name").GetComponent<UILabel>().text = ItemName(rec.SuccessItemID) + " x" + rec.amount;
            string materials = string.Empty;
            foreach (int[] need in Needs(rec))
            {
                // A slot whose id is 0 or less is not listed. A listed slot reads, for example,
                // "name 3/5": 3 held and 5 needed.
                if (need[0] > 0)
                {
                    materials += string.Format("{0} {1}/{2}  ", ItemName(need[0]), DataManager.I.currData.GetItemAmount(need[0]), need[1]);
                }
            }
            row.transform.Find("materials").GetComponent<UILabel>().text = materials;
            UIEventListener.Get(row).onClick = go => Make(rec);
        }
        recTable.Reposition();
    }

    void Make(ItemCompositonInData rec)
    {
        GameData data = DataManager.I.currData;
        int[][] needs = Needs(rec);
        foreach (int[] need in needs)
        {
            // All three slots are checked before anything is taken, so a shortage leaves the bag
            // unchanged.
            if (data.GetItemAmount(need[0]) < need[1])
            {
                GetAwardsManager.Instance.SetMallTips(Localization.Get("ui_rec_lack"));
                return;
            }
        }
        foreach (int[] need in needs)
        {
            data.UpdateItemAmount(need[0], -need[1]);
        }
        // Successrate works as a percent: Random.Range returns 0 to 99, so 30 succeeds on 30 of
        // 100 values, 100 always succeeds and 0 never does. The materials are spent either way.
        bool made = Random.Range(0, 100) < rec.Successrate;
        if (made)
        {
            data.UpdateItemAmount(rec.SuccessItemID, rec.amount);
        }
        // The game is saved after both a success and a failure, because the materials were spent
        // in both cases.
        DataManager.I.TrySaveGameData(null);
        GetAwardsManager.Instance.SetMallTips(made ? string.Format(Localization.Get("ui_rec_made"), ItemName(rec.SuccessItemID), rec.amount) : Localization.Get("ui_rec_failed"));
        UpdatePanel();
    }

    static int[][] Needs(ItemCompositonInData rec)
    {
        // Always returns three pairs of item id and count, in recipe slot order.
        return new[] { new[] { rec.ItemID1, rec.ItemCount1 }, new[] { rec.ItemId2, rec.ItemCount2 }, new[] { rec.ItemId3, rec.ItemCount3 } };
    }

    static string ItemName(int id)
    {
        return MonoSingleton<ItemMgr>.Instance.GetItem(id).GetName();
    }
}
