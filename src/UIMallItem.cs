/*
 * Shop entry widget that fills the icon, name, description and price labels. It switches between a
 * currency-priced layout and a real-money layout, and marks three listed ids as hot items. Icons
 * are loaded on demand through the texture cache, all in one shared resource group.
 */
using UnityEngine;

public class UIMallItem : MonoBehaviour
{

    #region 变量定义
    //一键购买处使用
    private const int groupId = 4353;

    public UITexture texIcon;

    public UISprite sp_PayType;

    public UILabel labAmount;

    public UILabel labItemName;

    public UILabel labDes;

    public UILabel lab_tips;

    public UILabel labBuy;

    public GameObject btn_buy;

    int _hashId;

    public UISprite icon_sp;

    public UILabel lab_forDiamond;

    public UILabel lab_down;

    public GameObject HotBuy;

    public int HashId
    {
        get
        {
            return _hashId;
        }
        set
        {
            // Setting the id also toggles the hot marker: on for the three listed ids and off for
            // every other id.
            if (value == 4100 || value == 3076 || value == 3080)
            {
                this.HotBuy.SetActive(true);
            }
            else
            {
                this.HotBuy.SetActive(false);
            }

            _hashId = value;
        }
    }
    #endregion

    #region 初始化物品
    void Awake()
    {
        // Starting with no texture lets the first SetIcon(string) call trigger a load.
        this.texIcon.mainTexture = null;
    }

    public void SetLabBuy(string text)
    {
        labBuy.text = text;
    }

    public Item GetItem()
    {
        // Looks the item up by HashId, not by a separate item id.
        return ItemMgr.Instance.GetItem(HashId);
    }
    #endregion

    #region 获得设置初始化信息
    #region 对钻石,金币以及设置货币Icon进行处理
    public void SetPayTypeIcon(Mall.TypeForBuy type)
    {
        // Resets to the currency layout first. Gold and Diamond then pick their sprite, and any
        // other type, RMB included, switches to the real-money layout.
        this.SetForRMBBuy(false);
        switch (type)
        {
            case Mall.TypeForBuy.Gold:
                this.sp_PayType.spriteName = "money- (3)";
                break;
            case Mall.TypeForBuy.Diamond:
                this.sp_PayType.spriteName = "g_5";
                break;
            default:
                this.SetForRMBBuy(true);
                break;
        }
    }

    void SetForRMBBuy(bool isShow)
    {
        // The real-money layout hides the currency sprite, the amount and the tips and shows
        // lab_forDiamond; the currency layout does the reverse.
        this.sp_PayType.gameObject.SetActive(isShow ? false : true);
        this.labAmount.gameObject.SetActive(isShow ? false : true);
        this.lab_tips.gameObject.SetActive(isShow ? false : true);
        this.lab_forDiamond.gameObject.SetActive(isShow ? true : false);
    }


    public string GetPayTypeIcon()
    {
        return this.sp_PayType.spriteName;
    }
    #endregion

    #region 对图标进行操作
    public void SetIcon(Texture tex)
    {
        this.texIcon.mainTexture = tex;
    }

    public void SetIcon(string icon)
    {
        // Loads only when no texture is set yet, so repeated calls do not reload. The texture
        // arrives asynchronously through the callback.
        if (this.texIcon.mainTexture == null)
        {
            ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(icon, groupId,
                (Texture tex) => { this.texIcon.mainTexture = tex; });
        }
    }
    #endregion

    #region 设置一键购买DownLab
    public void SetDownLab(bool isShow, int count)
    {
        this.lab_down.gameObject.SetActive(isShow);
        // The count text is written even when the label is hidden.
        this.lab_down.text = count.ToString();
    }

    public void SetIconToSp(string iconName)
    {
        this.icon_sp.spriteName = iconName;
    }

    public string GetIconName()
    {
        return this.icon_sp.spriteName;
    }

    public Texture GetGoodsIcon()
    {
        return this.texIcon.mainTexture;
    }

    #endregion 

    public void SetPayAmount(int amount)
    {
        // Writes the currency amount; the string overload writes to lab_forDiamond, the real-money
        // label, instead.
        this.labAmount.text = amount.ToString();
    }

    public void SetPayAmount(string amount)
    {
        // Converts the text from UTF-16 bytes to UTF-8 and back to chars; well-formed text comes
        // back unchanged.
        byte[] utf8Bytes = System.Text.Encoding.Convert
            (System.Text.Encoding.Unicode, System.Text.Encoding.UTF8, System.Text.Encoding.Unicode.GetBytes(amount.ToCharArray()));
        char[] newChar = System.Text.Encoding.UTF8.GetChars(utf8Bytes);
        this.lab_forDiamond.text = new string(newChar);
    }

    public void SetItemName(string name)
    {
        this.labItemName.text = name;
    }

    public void SetItemDes(string des)
    {
        this.labDes.text = des;
    }
    #endregion
}
