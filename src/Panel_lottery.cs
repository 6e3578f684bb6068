/*
 * Runs a gacha-style lottery panel. Coin, diamond and ticket draw buttons charge the player
 * through DataManager, pick awards by weight from LotteryManager box tables, and pass each result
 * to SetAwards, which grants the item or captures the pokemon and loads its texture into a
 * LotteryItem slot. Show must run first, because it fetches the LotteryManager and the six boxes
 * that every later draw and the reward preview read. Single draws fill pan1 and ten-draws fill the
 * ten pan2 slots over ten frames. currentbox and currpaytype remember the last draw, so the
 * "again" buttons and cost labels can repeat and price it, and a tips popup lists each table's
 * possible awards in a six-column grid.
 */
using UnityEngine;
using System;
using Pokemon;
using System.Collections;
using System.Collections.Generic;
using LinqTools;
using System.Linq;

public class Panel_lottery : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no panel is alive.
    /// </summary>
    public static Panel_lottery Instance { get; private set; }

    [SerializeField]
    private GameObject root;    //转盘主界面
    [SerializeField]
    private GameObject root2;
    [SerializeField]
    private GameObject btn_gold_one;    //金币抽1
    [SerializeField]
    private GameObject btn_gold_ten;    //金币抽10
    [SerializeField]
    private GameObject btn_diamond_one; //钻石抽1
    [SerializeField]
    private GameObject btn_diamond_ten; //钻石抽10
    [SerializeField]
    private GameObject btn_return;  //返回大厅
    [SerializeField]
    private GameObject pan1;    //一种抽
    [SerializeField]
    private GameObject pan2;    //三种抽
    [SerializeField]
    private GameObject TipsObj;
    [SerializeField]
    private GameObject TipsObjOpen;
    [SerializeField]
    private GameObject TipsObjBack;
    [SerializeField]
    private GameObject TipsBtnCoin;
    [SerializeField]
    private GameObject TipsBtnDiamond;
    [SerializeField]
    private GameObject TipsCheck1;
    [SerializeField]
    private GameObject TipsCheck10;
    [SerializeField]
    private GameObject TipsPreIcon;
    [SerializeField]
    private Color HighlightColor;
    [SerializeField]
    private GameObject TipsObjDetails;

    [SerializeField]
    private LotteryItem litem_pan1;    //转盘一种界面奖励物体
    [SerializeField]
    private List<LotteryItem> litem_list_pan2;
    [SerializeField]
    private GameObject btn_pan1_again;
    [SerializeField]
    private GameObject btn_pan2_again;

    [SerializeField]
    private GameObject btn_back;

    [SerializeField]
    private GameObject gold_one_pay;
    [SerializeField]
    private GameObject gold_one_free;
    [SerializeField]
    private UILabel lab_gold_one;
    [SerializeField]
    private UILabel lab_gold_ten;

    [SerializeField]
    private GameObject diamond_one_pay;
    [SerializeField]
    private GameObject diamond_one_free;
    [SerializeField]
    private UILabel lab_diamond_one;
    [SerializeField]
    private UILabel lab_diamond_ten;

    [SerializeField]
    private ParticleSystem ps1;
    [SerializeField]
    private ParticleSystem ps2;
    [SerializeField]
    private ParticleSystem ps3;
    [SerializeField]
    private ParticleSystem ps4;

    [SerializeField]
    private List<ParticleSystem> psList;
    [SerializeField]
    private List<ParticleSystem> psList2;

    [SerializeField]
    private UISprite sp_PayIcon2;
    [SerializeField]
    private UILabel lab_Num2;
    [SerializeField]
    private UISprite sp_PayIcon1;
    [SerializeField]
    private UILabel lab_Num1;

    [SerializeField]
    private UISprite Mask;

    /// <summary>
    /// Assigned only in Show. ShowAwards and both draw coroutines dereference it, so Start's
    /// preview call and any draw need Show to have run first.
    /// </summary>
    private LotteryManager lotterymgr;
    /// <summary>
    /// Set together with currentbox by each draw coroutine before the balance check, so the again
    /// buttons and ShowGoldOrDiamond repeat and price the most recent draw, even one that was
    /// refused for lack of funds.
    /// </summary>
    private LotteryPayType currpaytype;
    /// <summary>
    /// Holds the result of the latest single draw; as a field it keeps its value between draws.
    /// </summary>
    private LotteryAward currentAward;
    private List<LotteryAward> currentList;
    public  const int groupid = 10086; //NGUI纹理加载管理组

    /// <summary>
    /// Pity bonus added to the weight of each boxAwardId 4 entry during ten-draws. A diamond
    /// ten-draw with no such result adds 150. A hit, any affordable single draw or a coin ten-draw
    /// sets it back to 0. It lives only in this component and is not written to the save data.
    /// </summary>
    private int balanceWeight ;     //平衡值

    private Lottery_box currentbox;

    /// <summary>
    /// Filled by Show from LotteryManager.GetBox(1..6). Going by the click handlers, box1 and box2
    /// are the coin one and ten draws, box3 and box4 the diamond ones, and box5 and box6 the coin
    /// and diamond ticket draws.
    /// </summary>
    private Lottery_box box1;
    private Lottery_box box2;
    private Lottery_box box3;
    private Lottery_box box4;
    private Lottery_box box5;
    private Lottery_box box6;

    private AudioManager audioMgr;

    [SerializeField]
    private GameObject btn_ticket_coin;
    [SerializeField]
    private GameObject btn_ticket_diamond;
    /// <summary>
    /// Looked up under TipsObjDetails in Start and filled by OnClick_Item_Desc.
    /// </summary>
    UILabel TipsDetails_Name;
    UILabel TipsDetails_Desc;

    /// <summary>
    /// Returns one id chosen uniformly from a fixed list, using the second list when
    /// InstanceHolder.IsVersion2 is true. Some boxAwardId 4 results are replaced with the id it
    /// returns.
    /// </summary>
    int RamdomGodPkmId()
    {
        var arr = new int[] { 10070, 10071, 10072, 10073, 10089, 10108, 10127, 10178 };
        if (InstanceHolder.IsVersion2())
            arr = new int[] { 10153, 10154, 10155, 10156, 10157, 10158, 10159 };
        // The int overload of Random.Range excludes its upper bound, so for the eight-entry list
        // the index runs from 0 to 7.
        return arr[UnityEngine.Random.Range(0, arr.Length)];
    }

    private void Awake()
    {
        // Hides the mask and publishes the singleton before any Start runs.
        Mask.gameObject.SetActive(false);
        Instance = this;
    }

    private void Start()
    {
        currentList = new List<LotteryAward>();

        audioMgr = ResourceMgr<AudioClip, AudioManager>.Instance;
        UnifiedChange.ResetShader(ps1.transform);
        UnifiedChange.ResetShader(ps2.transform);
        UnifiedChange.ResetShader(ps3.transform);

        // Each handler is bound once here and receives the clicked GameObject.
        UIEventListener.Get(btn_gold_one).onClick = OnClick_btn_gold_one;
        UIEventListener.Get(btn_gold_ten).onClick = OnClick_btn_gold_ten;
        UIEventListener.Get(btn_diamond_one).onClick = OnClick_btn_diamond_one;
        UIEventListener.Get(btn_diamond_ten).onClick = OnClick_btn_diamond_ten;
        UIEventListener.Get(btn_ticket_coin).onClick = OnClick_TicketCoin;
        UIEventListener.Get(btn_ticket_diamond).onClick = OnClick_TicketDiamond;
        UIEventListener.Get(btn_return).onClick = OnClick_btn_return;
        UIEventListener.Get(btn_back).onClick = Onclick_btn_back;
        UIEventListener.Get(btn_pan1_again).onClick = OnClick_btn_pan1_again;
        UIEventListener.Get(btn_pan2_again).onClick = OnClick_btn_pan2_again;
        UIEventListener.Get(TipsObjOpen).onClick = OnClick_TipsObjOpen;
        UIEventListener.Get(TipsObjBack).onClick = OnClick_TipsObjClose;
        UIEventListener.Get(TipsCheck1).onClick = OnClick_TipsCheck1;
        UIEventListener.Get(TipsCheck10).onClick = OnClick_TipsCheck10;
        UIEventListener.Get(TipsBtnCoin).onClick = OnClick_TipsBtnCoin;
        UIEventListener.Get(TipsBtnDiamond).onClick = OnClick_TipsBtnDiamond;
        // The details popup needs children named Close, name and desc for these lookups.
        GameObject closeBtn = TipsObjDetails.transform.Find("Close").gameObject;
        UIEventListener.Get(closeBtn).onClick = OnClick_ClickTipsDetailsObj;
        TipsDetails_Name = TipsObjDetails.transform.Find("name").GetComponent<UILabel>();
        TipsDetails_Desc = TipsObjDetails.transform.Find("desc").GetComponent<UILabel>();

        UnifiedChange.ResetShader(ps4.transform);
        // Effects stay hidden until a draw plays them. psList2 holds one effect per ten-draw slot
        // and is indexed the same way as litem_list_pan2.
        for (int i = 0; i < psList.Count; i++)
        {
            UnifiedChange.ResetShader(psList[i].transform);
            psList[i].gameObject.SetActive(false);
        }

        // Clears every ten-draw slot to an empty state.
        for (int i = 0; i < litem_list_pan2.Count; i++)
        {
            litem_list_pan2[i].SetInfo(null, string.Empty, 0, false, true);
        }

        for (int i = 0; i < psList2.Count; i++)
        {
            UnifiedChange.ResetShader(psList2[i].transform);
            psList2[i].gameObject.SetActive(false);
        }
        // Gives the tips grid content before the popup is first opened. This call reads
        // lotterymgr, which only Show sets.
        ShowAwards(new int[] { 1 });
    }

    /// <summary>
    /// A coin ticket draw costs 3 of item 3909. The count is checked here so the message appears
    /// early, and DrawOnce checks it again before spending.
    /// </summary>
    private void OnClick_TicketCoin(GameObject go)
    {
        var num = DataManager.I.currData.GetItemAmount(3909, false);
        if (num >= 3)
        {
            LotteryOnce(this.box5, LotteryPayType.TicketGold);
            // StartCoroutine runs DrawOnce up to its first yield before returning, so the balance
            // and currpaytype are already updated and the label shows the new count.
            this.ShowGoldOrDiamond(this.sp_PayIcon1, this.lab_Num1);
        }
        else
        {
            MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k8376"));
        }
        
    }
    /// <summary>
    /// Same flow as the coin ticket path, but with item 3910 and box6.
    /// </summary>
    private void OnClick_TicketDiamond(GameObject go)
    {
        var num = DataManager.I.currData.GetItemAmount(3910, false);
        if (num >= 3)
        {
            LotteryOnce(this.box6, LotteryPayType.TicketDiamond);
            this.ShowGoldOrDiamond(this.sp_PayIcon1, this.lab_Num1);
        }
        else
        {
            MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k8377"));
        }
        
    }

    /// <summary>
    /// Rebuilds the tips grid from the award tables whose ids are in TypeID, concatenated in the
    /// given order; for example, {2, 1} lists table 2's awards before table 1's.
    /// </summary>
    void ShowAwards(int[] TypeID)
    {
        TipsPreIcon.SetActive(true);
        Transform TipsObj1_Cont = TipsPreIcon.transform.parent;
        // Removes earlier clones and keeps only the child named Icon. Unity's Destroy is deferred
        // to the end of the frame, so removing children here does not disturb this loop.
        foreach (Transform item in TipsObj1_Cont)
        {
            string _CName = item.gameObject.name;
            if (_CName != "Icon")
            {
                
                UnityEngine.Object.Destroy(item.gameObject);
            }
        }
        List<LotteryAward> _lotteryAwardsList = new List<LotteryAward>();
        int len = TypeID.Length;
        for (int k = 0; k < len; k++)
        {
            var awards = lotterymgr.GetLotteryAward(TypeID[k]);
            _lotteryAwardsList.AddRange(awards);
        }

        int pokLen = _lotteryAwardsList.Count;
        // Lays the icons out six to a row from the template's position, stepping by the sprite
        // width plus 10 both across and down. With a width of 90, index 7 gets r = 1 and c = 1, so
        // it sits 100 right of and 100 below the template.
        Vector3 cPos = TipsPreIcon.transform.localPosition;
        int SpWidth = TipsPreIcon.GetComponent<UISprite>().width + 10;
        int c = -1;
        for (int i = 0; i < pokLen; i++)
        {
            Vector3 curLPos = cPos;
            int r = i % 6;
            if (r == 0)
                c++;
            curLPos.x += SpWidth * r;
            curLPos.y -= SpWidth * c;

            // Each clone is named after its hashId so OnClick_Item_Desc can parse it back.
            GameObject newAwdsIcon = UnityEngine.Object.Instantiate(TipsPreIcon, TipsObj1_Cont);
            newAwdsIcon.transform.localPosition = curLPos;
            var award = _lotteryAwardsList[i];
            int hashId = award.hashId;

            newAwdsIcon.name = hashId.ToString();

            newAwdsIcon.transform.Find("Label").GetComponent<UILabel>().text = award.amount.ToString();
            UIEventListener.Get(newAwdsIcon).onClick = OnClick_Item_Desc;

            // Ids of 10000 or more are looked up as pokemon data and smaller ones as items. Only
            // the matching cont_monster or cont_item child stays visible.
            if (hashId >= 10000)
            {
                PokemonDataInDB pd = Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(hashId);

                string icon = pd.icon;
                if (icon != null)
                {
                    newAwdsIcon.transform.Find("cont_monster").GetComponent<UISprite>().spriteName = icon;
                    // Awards from tables 2 and 4 get HighlightColor on the tile background.
                    if (award.boxAwardId == 2 || award.boxAwardId == 4)
                    {
                        newAwdsIcon.GetComponent<UISprite>().color = HighlightColor;
                    }
                }
                else
                {
                    newAwdsIcon.transform.Find("cont_monster").gameObject.SetActive(false);
                }
                newAwdsIcon.transform.Find("cont_item").gameObject.SetActive(false);
            }
            else
            {
                ItemMgr itemMgr = MonoSingleton<ItemMgr>.Instance;
                Item item = itemMgr.GetItem(hashId);
                string icon = item.database.icon;
                if (icon != null)
                {
                    newAwdsIcon.transform.Find("cont_item").GetComponent<UISprite>().spriteName = icon;
                    if (award.boxAwardId == 2 || award.boxAwardId == 4)
                    {
                        newAwdsIcon.GetComponent<UISprite>().color = HighlightColor;
                    }
                }
                else
                {
                    newAwdsIcon.transform.Find("cont_item").gameObject.SetActive(false);
                }
                newAwdsIcon.transform.Find("cont_monster").gameObject.SetActive(false);
            }
        }

        // The template was active while being cloned, so the clones start active; only the
        // template is hidden again.
        TipsPreIcon.SetActive(false);
        // The grid's parent must carry a UIScrollView. ResetPosition scrolls back to the start
        // after the content changes.
        GameObject scro = TipsObj1_Cont.gameObject.transform.parent.gameObject;
        scro.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Reads the hashId back from the clicked tile's name, which ShowAwards set, and fills the
    /// details popup using the same 10000 split between pokemon and items.
    /// </summary>
    void OnClick_Item_Desc(GameObject go)
    {
        // Int32.Parse throws on a non-numeric name, so only tiles created by ShowAwards should use
        // this handler.
        int hashId = Int32.Parse(go.name);

        TipsObjDetails.SetActive(true);
        if (hashId >= 10000)
        {
            PokemonDataInDB pd = Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(hashId);

            string name = pd.GetName();
            TipsDetails_Name.text = name;

            string desc = pd.GetDesc();
            TipsDetails_Desc.text = desc;
        }
        else
        {
            ItemMgr itemMgr = MonoSingleton<ItemMgr>.Instance;
            Item item = itemMgr.GetItem(hashId);

            string name = item.GetName();
            TipsDetails_Name.text = name;

            string desc = item.GetDesc();
            TipsDetails_Desc.text = desc;
        }
    }

    void OnClick_ClickTipsDetailsObj(GameObject go)
    {
        TipsObjDetails.SetActive(false);
    }

    /// <summary>
    /// Tab state lives in sprite names: the chosen tab gets a13 and the other gets a12. The check
    /// handlers read TipsBtnCoin's sprite to tell which tab is active. Switching tabs always falls
    /// back to the single-draw check mark and table.
    /// </summary>
    void OnClick_TipsBtnCoin(GameObject go)
    {
        TipsBtnCoin.GetComponent<UISprite>().spriteName = "a13";
        TipsBtnDiamond.GetComponent<UISprite>().spriteName = "a12";
        ShowAwards(new int[] { 1 });
        ChangeStatusForOne();
    }

    void OnClick_TipsBtnDiamond(GameObject go)
    {
        TipsBtnDiamond.GetComponent<UISprite>().spriteName = "a13";
        TipsBtnCoin.GetComponent<UISprite>().spriteName = "a12";
        ShowAwards(new int[] { 3 });
        ChangeStatusForOne();
    }

    void OnClick_TipsCheck1(GameObject go)
    {
       ChangeStatusForOne();
        if (TipsBtnCoin.GetComponent<UISprite>().spriteName == "a13")
        {
            ShowAwards(new int[] { 1 });
        }
        else
        {
            ShowAwards(new int[] { 3 });
        }
       
    }

    void ChangeStatusForOne()
    {
        TipsCheck1.transform.Find("Selected").gameObject.SetActive(true);
        TipsCheck10.transform.Find("Selected").gameObject.SetActive(false);
    }

    /// <summary>
    /// The ten-draw view lists two tables: 2 then 1 for coin, or 4 then 3 for diamond.
    /// </summary>
    void OnClick_TipsCheck10(GameObject go)
    {
        ChangeStatusForTen();
        if (TipsBtnCoin.GetComponent<UISprite>().spriteName == "a13")
        {
            ShowAwards(new int[] { 2, 1 });
        }
        else
        {
            ShowAwards(new int[] { 4, 3 });
        }
    }

    void ChangeStatusForTen()
    {
        TipsCheck10.transform.Find("Selected").gameObject.SetActive(true);
        TipsCheck1.transform.Find("Selected").gameObject.SetActive(false);
    }

    void OnClick_TipsObjOpen(GameObject go)
    {
        TipsObj.SetActive(true);
    }
    void OnClick_TipsObjClose(GameObject go)
    {
        TipsObj.SetActive(false);
    }

    /// <summary>
    /// Hides every slot effect so a new ten-draw only shows effects for its own table 4 results.
    /// </summary>
    private void ClosePs()
    {
        for (int i = 0; i < psList2.Count; i++)
        {
            psList2[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < psList.Count; i++)
        {
            psList[i].gameObject.SetActive(false);
        }
    }

    private void OnClick_btn_gold_one(GameObject go)
    {
        this.audioMgr.ClickPlay(SoundType.Click);
        this.LotteryOnce(this.box1, LotteryPayType.Gold);
        this.ShowGoldOrDiamond(this.sp_PayIcon1, this.lab_Num1);
    }
    private void OnClick_btn_gold_ten(GameObject go)
    {
        // For coin, DrawTen zeroes balanceWeight before it computes any weight, so the pity bonus
        // never applies to coin ten-draws.
        this.LotteryTen(this.box2, LotteryPayType.Gold);
        this.balanceWeight = 0;
        this.audioMgr.ClickPlay(SoundType.Click);
        this.ShowGoldOrDiamond(this.sp_PayIcon2, this.lab_Num2);
    }
    private void OnClick_btn_diamond_one(GameObject go)
    {
        this.LotteryOnce(this.box3, LotteryPayType.Diamond);
        this.audioMgr.ClickPlay(SoundType.Click);
        this.ShowGoldOrDiamond(this.sp_PayIcon1, this.lab_Num1);
    }
    private void OnClick_btn_diamond_ten(GameObject go)
    {
        this.LotteryTen(this.box4, LotteryPayType.Diamond);     
        this.audioMgr.ClickPlay(SoundType.Click);
        this.ShowGoldOrDiamond(this.sp_PayIcon2, this.lab_Num2);
    }

    /// <summary>
    /// Closes the panel and hides the money bar that Show turned on.
    /// </summary>
    private void OnClick_btn_return(GameObject go)
    {
        GameUIControl.Instance.DeletePanel(base.gameObject);
        this.audioMgr.ClickPlay(SoundType.Click);
        UISingleton<Panel_Money>.Instance.Show(false,0);
    }

    /// <summary>
    /// Repeats the last single draw with the same box and payment type, ticket draws included.
    /// </summary>
    private void OnClick_btn_pan1_again(GameObject go)
    {
        this.audioMgr.ClickPlay(SoundType.Click);
        LotteryOnce(currentbox, currpaytype);
        ShowGoldOrDiamond(sp_PayIcon1, lab_Num1);
    }

    private void OnClick_btn_pan2_again(GameObject go)
    {
        // Frees the textures loaded for the previous results, which are all tagged with groupid,
        // before ten new ones are loaded.
        ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(groupid);
        this.audioMgr.ClickPlay(SoundType.Click);
        LotteryTen(currentbox, currpaytype);
        ShowGoldOrDiamond(sp_PayIcon2, lab_Num2);
    }

    /// <summary>
    /// Returns to the main view. ShowFreeOrPay refreshes the free/pay badges because a single draw
    /// may have used up a free draw.
    /// </summary>
    private void Onclick_btn_back(GameObject go)
    {
        this.audioMgr.ClickPlay(SoundType.Click);
        this.root.SetActive(true);
        this.root2.SetActive(false);
        this.ShowFreeOrPay();
    }

    /// <summary>
    /// Both draws run as coroutines on this MonoBehaviour, so deactivating or destroying the panel
    /// stops them.
    /// </summary>
    private void LotteryOnce(Lottery_box box, LotteryPayType type)
    {
        StartCoroutine(DrawOnce(box, type));
    }
    private void LotteryTen(Lottery_box box, LotteryPayType type)
    {
        StartCoroutine(DrawTen(box, type));
    }

    /// <summary>
    /// Checks the balance for the payment type, then charges it or spends the free draw, picks one
    /// award by weight from all tables in the box and shows it in pan1. All of this happens before
    /// the only yield, so the result is in place by the time StartCoroutine returns.
    /// </summary>
    private IEnumerator DrawOnce(Lottery_box box,LotteryPayType type)
    {
        if (box != null)
        {
            currentbox = box;
            currpaytype = type;
            var amount = 0;
            // box.amount is the price for coin and diamond draws, and a set free-draw flag lowers
            // it to 0. Ticket draws always need 3 tickets.
            var needBuyAmount = (int)box.amount;
            if (currpaytype == LotteryPayType.Gold)
            {
                amount = DataManager.I.currData.GetGold();
                if (DataManager.I.currData.CoinLotteryForFree)
                {
                    needBuyAmount = 0;
                }
                
            }
            else if (currpaytype == LotteryPayType.Diamond)
            {
                amount = DataManager.I.currData.GetDiamond();
                if (DataManager.I.currData.DiamondLotteryForFree)
                {
                    needBuyAmount = 0;
                }
            }else if (currpaytype == LotteryPayType.TicketGold)
            {
                amount = DataManager.I.currData.GetItemAmount(3909, false);
                needBuyAmount = 3;
            }
            else if (currpaytype == LotteryPayType.TicketDiamond)
            {
                amount = DataManager.I.currData.GetItemAmount(3910, false);
                needBuyAmount = 3;
            }

            // On failure nothing is charged, and a localized tip for the payment type is shown
            // instead.
            if (amount >= needBuyAmount)
            {
                balanceWeight = 0;
                ShowGoldOrDiamond(this.sp_PayIcon1, this.lab_Num1);
                root.SetActive(false);
                root2.SetActive(true);
                pan1.SetActive(true);
                pan2.SetActive(false);
                if (currpaytype == LotteryPayType.Gold)
                {
                    
                    // A free draw is spent by clearing its flag instead of charging, so the next
                    // single draw in that currency costs box.amount again.
                    if (!DataManager.I.currData.CoinLotteryForFree)
                    {
                        DataManager.I.currData.ChangeGold(-needBuyAmount);//抽奖需要花钱
                    }
                    else
                    {
                        DataManager.I.currData.CoinLotteryForFree = false;
                    }

                }
                else if (currpaytype == LotteryPayType.Diamond)
                {
                    
                    if (!DataManager.I.currData.DiamondLotteryForFree)
                    {
                        DataManager.I.currData.ChangeDiamond(-needBuyAmount);//抽奖需要花钱
                    }
                    else
                    {
                        DataManager.I.currData.DiamondLotteryForFree = false;
                    }

                }else if(currpaytype == LotteryPayType.TicketGold)
                {
                    DataManager.I.currData.UpdateItemAmount(3909,-needBuyAmount);
                }
                else if(currpaytype == LotteryPayType.TicketDiamond)
                {
                    DataManager.I.currData.UpdateItemAmount(3910, -needBuyAmount);
                }

                // Pools the awards of every table listed in box.boxAwardIds. A table listed twice
                // adds its awards twice, which doubles their chance.
                int totalweight = 0;
                    List<int> awardids = currentbox.boxAwardIds;
                List<LotteryAward> awardList = new List<LotteryAward>();
                int len = awardids.Count;
                for (int i = 0; i < len; i++)
                {
                    var awards = lotterymgr.GetLotteryAward(awardids[i]);
                    awardList.AddRange(awards);
                }

                int len2 = awardList.Count;
                for (int i = 0; i < len2; i++)
                {
                    totalweight += awardList[i].weight;
                }

                // Weighted pick: ranNum falls in 1..totalweight, and the first award whose running
                // weight total reaches it wins. With weights 50, 30 and 20, ranNum 65 passes 50,
                // reaches 80 and picks the second award, so each award wins with chance weight /
                // total.
                int countWeight = 0;
                int ranNum = UnityEngine.Random.Range(1, totalweight + 1);

                for (int i = 0; i < len2; i++)
                {
                    countWeight += awardList[i].weight;
                    if (ranNum <= countWeight)
                    {
                        currentAward = awardList[i];
                        break;
                    }
                }

                if (currentAward == null)
                {
                    Debug.LogWarning("currentAward为空");
                }
                else
                {
                    // A table 4 result is replaced by a new award of one random pokemon id from
                    // RamdomGodPkmId.
                    if (currentAward.boxAwardId == 4)
                    {
                        currentAward = new LotteryAward()
                        {
                            hashId = RamdomGodPkmId(),
                            amount = 1,
                            boxAwardId = 4
                        };
                    }
                    // Passing index 1 makes SetAwards save the game after the reward texture
                    // loads.
                    SetAwards(litem_pan1, currentAward.hashId, currentAward.amount, false, 1);
                }
            }
            else if (currpaytype == LotteryPayType.Gold)
            {
                MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k8230"));
            }
            else if( currpaytype == LotteryPayType.Diamond)
            {
                MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k8229"));
            }else if (currpaytype == LotteryPayType.TicketGold)
            {
                MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k8376"));
            }
            else if (currpaytype == LotteryPayType.TicketDiamond)
            {
                MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k8377"));
            }
        }
        else
        {
            Debug.LogWarning("获取宝箱失败");
        }
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Charges box.amount once for coin or diamond, then draws ten awards one per frame from the
    /// pooled tables, with balanceWeight added to each table 4 entry, and fills the ten pan2 slots
    /// in order.
    /// </summary>
    private IEnumerator DrawTen(Lottery_box box, LotteryPayType type)
    {
        if (box != null)
        {
            currpaytype = type;
            currentbox = box;
            int currentAmount = 0;
            if (currpaytype == LotteryPayType.Gold)
            {
                currentAmount = DataManager.I.currData.GetGold();
                balanceWeight = 0;
            }
            else if (currpaytype == LotteryPayType.Diamond)
            {
                currentAmount = DataManager.I.currData.GetDiamond();
            }

            if (currentAmount >= box.amount)
            {
                ClosePs();
                root.SetActive(false);
                root2.SetActive(true);
                pan1.SetActive(false);
                pan2.SetActive(true);
                ShowGoldOrDiamond(this.sp_PayIcon2, this.lab_Num2);

                if (currpaytype == LotteryPayType.Gold)
                {
                    DataManager.I.currData.ChangeGold(-(int)box.amount);//抽奖需要花钱
                }
                else if (currpaytype == LotteryPayType.Diamond)
                {
                    DataManager.I.currData.ChangeDiamond(-(int)box.amount);//抽奖需要花钱
                }

                for (int i = 0; i < litem_list_pan2.Count; i++)
                {
                    litem_list_pan2[i].SetInfo(null, string.Empty, 0, false, true);
                }

                int totalweight = 0;
                List<int> awardids = box.boxAwardIds;
                List<LotteryAward> awardList = new List<LotteryAward>();
                int len = awardids.Count;
                for (int i = 0; i < len; i++)
                {
                    var awards = lotterymgr.GetLotteryAward(awardids[i]);
                    awardList.AddRange(awards);
                }

                int len2 = awardList.Count;
                // totalweight has to match the per-entry weights used in the pick loop, where each
                // table 4 entry counts as weight + balanceWeight. For example, two table 4 entries
                // of weight 10 with balanceWeight 150 add 320.
                for (int i = 0; i < len2; i++)
                {
                    if (awardList[i].boxAwardId == 4)
                    {
                        totalweight += awardList[i].weight + balanceWeight;
                    }
                    else
                    {
                        totalweight += awardList[i].weight;
                    }
                }

                int countWeight = 0;        

                List<LotteryAward> currentList = new List<LotteryAward>();

                var gotTopAward = false;
                // j is never incremented; the loop ends through the break once ten awards are
                // collected. Each pass adds one award when totalweight is positive, because the
                // running sum reaches totalweight at the last entry.
                for (int j = 0; j < 10; )
                {
                    // Waits one frame between picks, so the ten picks are spread over ten frames.
                    yield return 1;
                    countWeight = 0;
                    int ranNum = UnityEngine.Random.Range(1, totalweight + 1);
                    for (int i = 0; i < len2; i++)
                    {
                        countWeight += awardList[i].weight;
                        if (awardList[i].boxAwardId == 4)
                        {
                            countWeight += balanceWeight;
                        }
                        if (ranNum <= countWeight)
                        {
                            // A table 4 hit clears balanceWeight and sets gotTopAward. An entry
                            // whose hashId is 5000 is turned into one random pokemon from
                            // RamdomGodPkmId.
                            if (awardList[i].boxAwardId == 4)
                            {
                                balanceWeight = 0;
                                gotTopAward = true;
                                if (awardList[i].hashId == 5000)
                                {
                                    currentList.Add(new LotteryAward()
                                    {
                                        hashId = RamdomGodPkmId(),
                                        amount = 1,
                                        boxAwardId = 4
                                    });
                                }
                                else
                                {
                                    currentList.Add(awardList[i]);
                                }
                            }
                            else
                            {
                                currentList.Add(awardList[i]);
                            }
                            break;
                        }
                    }

                    if (currentList.Count == 10)
                    {
                        break;
                    }

                }

                // Only diamond ten-draws build the pity bonus. Ten picks without a table 4 result
                // add 150, so after two such misses each table 4 entry weighs 300 more in the next
                // diamond ten-draw, unless a single draw or a coin ten-draw resets it first.
                if (currpaytype == LotteryPayType.Diamond)
                {
                    if (!gotTopAward)
                    {
                        balanceWeight += 150;
                    }
                }

                if (currentList.Count != 10)
                {
                    Debug.LogWarning("循环出错");
                }

                // Slot i shows currentList[i], and table 4 results also play psList2[i]. Only the
                // last slot passes index 1, so the game is saved once, after that slot's texture
                // loads.
                int len3 = currentList.Count;
                for (int i = 0; i < len3; i++)
                {
                    if (currentList[i].boxAwardId == 4)
                    {
                        psList2[i].gameObject.SetActive(true);
                        psList2[i].Play();
                    }

                    if (i == len3 - 1)
                    {
                        SetAwards(litem_list_pan2[i], currentList[i].hashId, currentList[i].amount, true, 1);
                    }
                    else
                    {
                        SetAwards(litem_list_pan2[i], currentList[i].hashId, currentList[i].amount, true, 0);
                    }

                }
            }
            else if (currpaytype == LotteryPayType.Gold)
            {
                MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k8230"));
            }
            else
            {
                MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k8229"));
            }
        }
        else
        {
            Debug.LogWarning("获取宝箱失败");
        }
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Grants one award and shows it in a LotteryItem. Ids that ItemMgr returns an item for are
    /// items, and anything else is looked up as pokemon data. isMuch selects the SetInfo overload
    /// used for ten-draw slots.
    /// </summary>
    private void SetAwards(LotteryItem lotteyItem, int hashId, int amount, bool isMuch, int index = 0)
    {

        ItemMgr itemMgr = MonoSingleton<ItemMgr>.Instance;
        Item item = itemMgr.GetItem(hashId);

        #region
        // The suffix is added only for amounts above 1; amount 5 gives " x5" after the name.
        string xAmount = string.Empty;
        if (amount > 1)
        {
            xAmount = " x" + amount;
        }
        #endregion

        if (item != null)
        {
            // Textures are loaded under groupid so OnDestroy and the ten-draw again button can
            // unload them as a group.
            ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(item.database.icon, groupid, tex =>
            {
                if (tex != null)
                {
                    if (isMuch)
                    {
                        lotteyItem.SetInfo(tex, item.GetName() + xAmount, 120, true, true);
                    }
                    else
                    {
                        lotteyItem.SetInfo(tex, 120, item.GetName() + xAmount, true);
                    }
                }
                else
                {
                    Debug.LogWarning("图片加载失败");
                }

                // A nonzero index marks the call that should trigger the save.
                if (index != 0)
                {
                    DataManager.I.TrySaveGameData(null);
                }
            });

            // Called after the load request rather than inside its callback, so the item grant
            // does not wait for the texture.
            item.ApplyUsingInLottery(amount);
        }
        else
        {
            PokemonDataInDB pd = Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(hashId);

            if (pd != null)
            {
                // Captures a single new pokemon built from the data; amount only affects the label
                // suffix on this path.
                PokemonData data = pd.RandomPokemon(1);
                data.TryLearnNewSkill();
                // If the capture fails, the panel goes back to the main view, and no texture load
                // or save follows.
                if (!DataManager.I.currData.CapturePokemon(data))
                {
                    root.SetActive(true);
                    root2.SetActive(false);
                    Debug.LogWarning("获得精灵失败");
                }
                else
                {
                    ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(pd.image, groupid, tex =>
                    {
                        if (tex != null)
                        {
                            if (isMuch)
                            {
                                lotteyItem.SetInfo(tex, pd.GetName() + xAmount, 200, true, false);
                            }
                            else
                            {
                                lotteyItem.SetInfo(tex, 200, pd.GetName() + xAmount, true);
                            }
                        }
                        else
                        {
                            Debug.LogWarning("加载失败");
                        }

                        if (index != 0)
                        {
                            DataManager.I.TrySaveGameData(null);
                        }
                    });
                }
            }
            else
            {
                Debug.LogWarning("奖励获取失败:hashId:" + hashId);
            }
        }
    }

    /// <summary>
    /// Switches each single-draw button between its free and paid look, based on the two free-draw
    /// flags in the save data.
    /// </summary>
    private void ShowFreeOrPay()
    {
        if (DataManager.I.currData.CoinLotteryForFree)
        {
            gold_one_pay.SetActive(false);
            gold_one_free.SetActive(true);
        }
        else
        {
            gold_one_pay.SetActive(true);
            gold_one_free.SetActive(false);
        }

        if (DataManager.I.currData.DiamondLotteryForFree)
        {
            diamond_one_pay.SetActive(false);
            diamond_one_free.SetActive(true);
        }
        else
        {
            diamond_one_pay.SetActive(true);
            diamond_one_free.SetActive(false);
        }
    }

    /// <summary>
    /// Entry point, and the only place lotterymgr and box1 to box6 are set, so it must run before
    /// any draw or tips action. It shows the money bar, writes the ten-draw prices from box2 and
    /// box4, starts the ambient effects and opens the main view.
    /// </summary>
    public void Show()
    {
        lotterymgr = MonoSingleton<LotteryManager>.Instance;
        UISingleton<Panel_Money>.Instance.Show(true,0);
        box1 = lotterymgr.GetBox(1);
        box2 = lotterymgr.GetBox(2);
        box3 = lotterymgr.GetBox(3);
        box4 = lotterymgr.GetBox(4);
        box5 = lotterymgr.GetBox(5);
        box6 = lotterymgr.GetBox(6);

        ShowFreeOrPay();
        lab_gold_ten.text = box2.amount.ToString() ;
        lab_diamond_ten.text = box4.amount.ToString();
        ps1.Play();
        ps2.Play();
        ps3.Play();
        root.SetActive(true);
        root2.SetActive(false);
    }
  
    /// <summary>
    /// Shows the icon for currpaytype and an owned/price label; for example, holding 1200 gold
    /// against a price of 300 shows 1200/300. Ticket types show the owned ticket count over
    /// currentbox.amount.
    /// </summary>
    void ShowGoldOrDiamond(UISprite sp_PayIcon,UILabel lab_Num)
    {
        if (currpaytype == LotteryPayType.Gold)
        {
            sp_PayIcon.spriteName = "lottery (13)";
            int num = DataManager.I.currData.GetGold();
            lab_Num.text = num + "/" + currentbox.amount;
        }
        else if(currpaytype == LotteryPayType.Diamond)
        {
            sp_PayIcon.spriteName = "lottery (2)";
            int num = DataManager.I.currData.GetDiamond();
            lab_Num.text = num + "/" + currentbox.amount;
        }else if(currpaytype == LotteryPayType.TicketGold)
        {
            sp_PayIcon.spriteName = "icon_goods_ticket_coin";
            var num = DataManager.I.currData.GetItemAmount(3909, false);
            lab_Num.text = num + "/" + currentbox.amount;
        }
        else if (currpaytype == LotteryPayType.TicketDiamond)
        {
            sp_PayIcon.spriteName = "icon_goods_ticket_diamond";
            var num = DataManager.I.currData.GetItemAmount(3910, false);
            lab_Num.text = num + "/" + currentbox.amount;
        }
    }

    /// <summary>
    /// Clears the singleton and unloads every texture tagged with groupid. The null check covers
    /// the case where the texture manager is already gone during teardown.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;
        if (ResourceMgr<Texture, TextureMgr>.Instance != null)
        {
            ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(groupid);
        }
    }

    /// <summary>
    /// Returns a shuffled copy and leaves the input unchanged. Items move one at a time from a
    /// random index of the working copy into the result until the copy is empty, so n items take n
    /// picks. The generator is seeded from the current millisecond, 0..999.
    /// </summary>
    public static List<T> GetRandomList<T>(List<T> inputList)
    {
        T[] arry = new T[inputList.Count];
        inputList.CopyTo(arry);
        List<T> list = new List<T>();
        list.AddRange(arry);
        List<T> shuffled = new List<T>();
        System.Random randomNo = new System.Random(DateTime.Now.Millisecond);
        while (list.Count > 0)
        {
            int randomIndex = randomNo.Next(0, list.Count);
            T t = list[randomIndex];
            list.Remove(t);
            shuffled.Add(t);
        }
        return shuffled;
    }
}
