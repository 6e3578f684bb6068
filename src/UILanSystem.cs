using UnityEngine;

/// <summary>
/// The LAN play screen.
/// </summary>
public class UILanSystem : UISingleton<UILanSystem>
{
    /// <summary>
    /// Uses one of the node's item: it leaves the bag and the node shows what is left.
    /// </summary>
    public void UseItem(UIItemNode node)
    {
        GameData data = DataManager.I.currData;
        if (data.GetItemAmount(node.id) <= 0)
        {
            return;
        }
        Item item = ItemMgr.Instance.GetItem(node.id);
        item.ApplyUsingInPanel();
        data.UpdateItemAmount(node.id, -1);
        node.UpdatePanel(node.id, null, item.GetName(), data.GetItemAmount(node.id), item.GetDesc());
    }
}
