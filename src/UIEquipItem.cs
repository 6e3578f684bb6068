/*
 * Sets an item icon on a row widget from texture group 501 in TextureMgr. A negative id, or an
 * icon missing from that group, leaves the texture empty. Release and OnDestroy drop the texture
 * reference.
 */
using UnityEngine;

public class UIEquipItem: MonoBehaviour
{
    public UITexture texIcon;
    public GameObject  equip;
    public GameObject unload;
    public UILabel equipname,equipdescript,equippokemonname;
    public int pokemonindex, groupType = 0;

    public void UpdatePanel(int itemId)
    {
        if (itemId < 0)
        {
            texIcon.mainTexture = null;
            return;
        }

        // The icon name comes from the item's database entry through ItemMgr.
        string icon = ItemMgr.Instance.GetItem(itemId).database.icon;
        TextureMgr texMgr = ResourceMgr<Texture, TextureMgr>.Instance;
        if (texMgr.Has(icon, 501))
        {
            texIcon.mainTexture = texMgr.Get(icon, 501);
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
