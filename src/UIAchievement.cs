/*
 * Lists one group of achievements at a time. ShowGroup destroys the rows of the last tab and
 * builds a row for each achievement in the chosen group, a list of series that are each a list of
 * achievements. It sets each achievement's isGet from AchievementTool.IsGet, then updates the
 * point label and the tabs' marks. AddAchiPoint pays a claim: the PointId award raises the saved
 * achievement points, any other id goes to the item manager, and then the game saves.
 * ChangeItemSprite keeps one row highlighted at a time.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The achievement panel: a tab for each group (pokemon, event, fight, mission), a row for each
/// achievement with its progress, and the claim that pays its rewards.
/// </summary>
public class UIAchievement : UISingleton<UIAchievement>
{
    public const int PointId = 4004;

    [SerializeField]
    private UITable table;
    [SerializeField]
    private AchievementItem prefab;
    [SerializeField]
    private List<GameObject> btnTabs;
    [SerializeField]
    private GameObject btnBack;
    [SerializeField]
    private UILabel labPoint;

    private List<AchievementItem> items = new List<AchievementItem>();
    private int tab;
    private UISprite selectedBack;

    void Awake()
    {
        prefab.gameObject.SetActive(false);
        for (int i = 0; i < btnTabs.Count; i++)
        {
            int index = i;
            UIEventListener.Get(btnTabs[i]).onClick = go => ShowGroup(index);
        }
        UIEventListener.Get(btnBack).onClick = go => GameUIControl.Instance.DeletePanel(gameObject);
    }

    void OnEnable()
    {
        // Reopening shows the tab chosen last; it starts at 0.
        ShowGroup(tab);
    }

    public void ShowGroup(int index)
    {
        tab = index;
        // The rows are destroyed on each rebuild, so the highlighted background is forgotten along
        // with them.
        selectedBack = null;
        foreach (AchievementItem item in items)
        {
            item.DestroyME();
        }
        items.Clear();

        AchievementTool tool = AchievementTool.Instance;
        List<List<Achievement>> group = AchievementMan.Instance.GetAll()[index];
        foreach (List<Achievement> series in group)
        {
            foreach (Achievement a in series)
            {
                a.isGet = tool.IsGet(a.hashID);
                AchievementItem item = NGUITools.AddChild(table.gameObject, prefab.gameObject).GetComponent<AchievementItem>();
                // Zero-padded names (000, 001 …) sort as strings in build order, up to 1000 rows.
                item.name = items.Count.ToString("D3");
                item.gameObject.SetActive(true);
                item.SetData(a);
                items.Add(item);
            }
        }
        table.Reposition();
        labPoint.text = DataManager.I.currData.achiPoint.ToString();
        ChangeMark();
    }

    public void AddAchiPoint(List<int> awardIds, List<int> amounts)
    {
        GameData data = DataManager.I.currData;
        for (int i = 0; i < awardIds.Count && i < amounts.Count; i++)
        {
            int id = awardIds[i];
            int amount = amounts[i];
            // Awards with a zero or negative amount are skipped, and the loop stops at the end of
            // the shorter list.
            if (amount <= 0)
            {
                continue;
            }
            if (id == PointId)
            {
                data.achiPoint += amount;
            }
            else
            {
                ItemMgr.Instance.GetItem(id).ApplyUsingInLottery(amount);
            }
        }
        labPoint.text = data.achiPoint.ToString();
        DataManager.I.TrySaveGameData(null);
    }

    public void ChangeItemSprite(UISprite back)
    {
        if (selectedBack != null)
        {
            selectedBack.spriteName = "achievement_bg";
        }
        selectedBack = back;
        back.spriteName = "achievement_bg_selected";
    }

    public void ChangeMark()
    {
        List<List<List<Achievement>>> all = AchievementMan.Instance.GetAll();
        for (int i = 0; i < btnTabs.Count && i < all.Count; i++)
        {
            // Each tab's mark shows what CheckAchievementState returns for its group; tabs beyond
            // the number of groups keep their mark.
            btnTabs[i].transform.Find("mark").gameObject.SetActive(AchievementTool.Instance.CheckAchievementState(all[i]));
        }
    }
}
