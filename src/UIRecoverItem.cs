/*
 * Sets an item icon on a row widget from texture group 500. The texture is cleared for negative
 * ids or icons not cached in that group, and also on Release and destroy.
 */
using UnityEngine;

public class UIRecoverItem : MonoBehaviour
{
    public UITexture texIcon;
    public GameObject accept=null;
    public UILabel recovername,recoverdescript,num;

    public void UpdatePanel(int itemId)
    {
        if(itemId < 0)
        {
            texIcon.mainTexture = null;
            return;
        }

        string icon = ItemMgr.Instance.GetItem(itemId).database.icon;
        TextureMgr texMgr = ResourceMgr<Texture, TextureMgr>.Instance;
        if (texMgr.Has(icon, 500))
        {
            texIcon.mainTexture = texMgr.Get(icon, 500);
        }
        else
        {
            texIcon.mainTexture = null;
        }
    }

    public void Release()
    {
        texIcon.mainTexture = null;
    }

    private void OnDestroy()
    {
        texIcon.mainTexture = null;
    }
}
