/*
 * UseItem spends one of the node's item if the save holds any, then redraws the node with the new
 * count and keeps its icon.
 */
using UnityEngine;

/// <summary>
/// The LAN play screen.
/// </summary>
public class UILanSystem : UISingleton<UILanSystem>
{
    public void UseItem(UIItemNode node)
    {
        GameData data = DataManager.I.currData;
        if (data.GetItemAmount(node.id) <= 0)
        {
            return;
        }
        Item item = ItemMgr.Instance.GetItem(node.id);
        data.UpdateItemAmount(node.id, -1);
        Texture icon = node.GetComponentInChildren<UITexture>(true).mainTexture;
        node.UpdatePanel(node.id, icon, item.GetName(), data.GetItemAmount(node.id), item.GetDesc());
    }
}
