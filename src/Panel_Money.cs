/*
 * Shows the save's gold and diamonds. The bar stays hidden until Show is called and refreshes
 * every frame while visible.
 */
using UnityEngine;

/// <summary>
/// The gold and diamond bar.
/// </summary>
public class Panel_Money : UISingleton<Panel_Money>
{
    public UILabel labGold;
    public UILabel labDiamond;

    void Awake()
    {
        root.SetActive(false);
    }

    public void Show(bool show = true, float delay = 0f)
    {
        if (delay > 0f)
        {
            // A delayed call reschedules itself with no delay, so the show or hide happens once,
            // after delay seconds.
            LogicHelper.WaitForSeconds(() => Show(show, 0f), delay);
            return;
        }
        root.SetActive(show);
        Refresh();
    }

    public void Refresh()
    {
        GameData data = DataManager.I.currData;
        // Without a current save, the labels keep their last text.
        if (data == null)
        {
            return;
        }
        labGold.text = data.GetGold().ToString();
        labDiamond.text = data.GetDiamond().ToString();
    }

    void Update()
    {
        if (root.activeSelf)
        {
            Refresh();
        }
    }
}
