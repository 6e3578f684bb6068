/*
 * A purchase dialog that spends diamonds to raise one of six ability stats of the pokemon in
 * UIAbilityMenu.current. Awake looks up the mall entry for UIAbilityMenu.abilityFruitId, and every
 * price below is computed from that entry. Show(index) must run before the buttons are used: it
 * resets the count and labels, clones the current stats and sets the cap MaxSize. The cut, add and
 * max buttons change buyCount and recompute totalpay as buyCount times the unit price. Confirm
 * checks the diamond balance, applies buyCount to the clone, deducts the diamonds, writes the
 * clone back and refreshes the ability menu.
 */
using UnityEngine;

public class UIBuyPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to the most recently awakened panel.
    /// </summary>
    public static UIBuyPanel Instance { get; private set; }

    [SerializeField]
    private GameObject root;

    [SerializeField]
    private UILabel lab_name,lab_buyCount, lab_DanJia, lab_totalPay;
    [SerializeField]
    private GameObject btn_cut, btn_add,btn_Max, btn_canel, btn_confirm;

    int fruitId;
    int buyCount;
    int totalpay;
    int currentIndex;
    int MaxSize;
    /// <summary>
    /// Working copy cloned in Show, so UIAbilityMenu.current only changes when confirm writes it
    /// back.
    /// </summary>
    PokemonAbility individual;
    AudioManager am;
    Mall mall;

    private void Awake()
    {
        am = ResourceMgr<AudioClip, AudioManager>.Instance;
        buyCount = 0;
        Instance = this;
        fruitId=  UIAbilityMenu.abilityFruitId;
        mall = MallManager.Instance.GetMallByItemId(fruitId);
        // A missing entry is only logged; mall stays null and every later price calculation reads
        // it.
        if (mall == null)
        {
            Debug.LogError("能力果初始化出错");
        }
    }

    private void Start()
    {
        UIEventListener.Get(btn_cut).onClick = OnClick_btn_cut;
        UIEventListener.Get(btn_add).onClick = OnClick_btn_add;
        UIEventListener.Get(btn_Max).onClick = OnClick_btn_max;
        UIEventListener.Get(btn_canel).onClick = OnClick_btn_canel;
        UIEventListener.Get(btn_confirm).onClick = OnClick_btn_confirm;
    }

    private void OnClick_btn_cut(GameObject go)
    {
        if (buyCount!= 0)
        {
            buyCount--;
            lab_buyCount.text = buyCount.ToString();
            // The int cast drops any fractional part of count times unit price, for example 3 × 10
            // = 30.
            totalpay = (int)(buyCount * mall.payAmount);
            lab_totalPay.text = totalpay.ToString();
        }
        am.ClickPlay(SoundType.Click );
    }
    private void OnClick_btn_add(GameObject go)
    {
        // Add stops at MaxSize; pressing it at the cap shows a localized tip instead.
        if (buyCount < MaxSize)
        {
            buyCount++;
            lab_buyCount.text = buyCount.ToString();
            totalpay = (int)(buyCount * mall.payAmount);
            lab_totalPay.text = totalpay.ToString();
        }
        else
        {
            GetAwardsManager.Instance.SetMallTips(Localization.Get("k4063")); 
        }
        am.ClickPlay(SoundType.Click);
    }
    private void OnClick_btn_max(GameObject go)
    {
        // Max jumps straight to the cap, for example from 2 to 6 when MaxSize is 6, and reprices
        // to 6 × unit price.
        if (buyCount < MaxSize)
        {
            
                buyCount = MaxSize ;
                lab_buyCount.text = buyCount.ToString();
                totalpay = (int)(buyCount * mall.payAmount);
                lab_totalPay.text = totalpay.ToString();
            
        }
        am.ClickPlay(SoundType.Click);
    }

    private void OnClick_btn_canel(GameObject go)
    {
        am.ClickPlay(SoundType.Click);
        root.SetActive(false);
    }

    private void OnClick_btn_confirm(GameObject go)
    {
        var num = DataManager.I.currData.GetDiamond();
        // A count of 0 gives totalpay 0, which always passes this check and adds nothing.
        if (totalpay <= num)
        {

            // The index stored by Show picks which stat receives buyCount.
            switch (currentIndex)
            {
                case 0:
                    individual.health += buyCount;
                    break;
                case 1:
                    individual.attack += buyCount;
                    break;
                case 2:
                    individual.defence += buyCount;
                    break;
                case 3:
                    individual.specificAttack += buyCount;
                    break;
                case 4:
                    individual.specificDefence += buyCount;
                    break;
                case 5:
                    individual.speed += buyCount;
                    break;
                default:
                    GetAwardsManager.Instance.SetMallTips(Localization.Get("k4003"));
                    root.SetActive(false);
                    break;
            }

            // Diamonds are deducted by passing a negative change.
            DataManager.I.currData.ChangeDiamond(-totalpay);
            GetAwardsManager.Instance.SetMallTips(Localization.Get("k4004"));
            UIAbilityMenu.current.individual = individual;
        }
        else
        {
            GetAwardsManager.Instance.SetMallTips(Localization.Get("k5037"));
        }
        // The menu refresh and hiding run on both the success and the insufficient-funds branches.
        UIAbilityMenu.Instance.UpdatePanel();

        root.SetActive(false);
        am.ClickPlay(SoundType.Click);
    }

    public void Show(int index)
    {
        root.SetActive(true);
        Init();
        // Cloning lets cancel discard changes without touching the stats held by
        // UIAbilityMenu.current.
        individual = UIAbilityMenu.current.individual.Clone();
        currentIndex = index;
        switch (currentIndex)
        {
            case 0:
                // The cap keeps the stat at 31 or below after purchase; for example, health 25
                // gives MaxSize 6.
                MaxSize = 31 - individual.health  ;
                break;
            case 1:
                MaxSize = 31 - individual.attack;
                break;
            case 2:
                MaxSize = 31 - individual.defence ;
                break;
            case 3:
                MaxSize = 31 - individual.specificAttack;
                break;
            case 4:
                MaxSize = 31 - individual.specificDefence ;
                break;
            case 5:
                MaxSize = 31 - individual.speed;
                break;
            default:
                // Any index outside 0–5 gets the full cap of 31.
                MaxSize = 31;
                break;
        }
    }

    void Init()
    {
        // Init depends on mall from Awake and resets the count and both price labels to zero.
        buyCount = 0;
        lab_buyCount.text = buyCount.ToString();
        totalpay = (int)(buyCount * mall.payAmount);
        lab_totalPay.text = totalpay.ToString();
        lab_DanJia.text = mall.payAmount.ToString();
        lab_name.text = mall.GetItem().GetName();

    }
    private void OnDestroy()
    {
        Instance = null;
    }
}
