using UnityEngine;

/// <summary>
/// The item table (Resources/ItemMgr.json): GetItem makes the Item for an id.
/// </summary>
public class ItemMgr : MonoSingleton<ItemMgr>
{
    public void Init()
    {
        throw new System.NotImplementedException();
    }

    public Item GetItem(int hashId)
    {
        throw new System.NotImplementedException();
    }
}
