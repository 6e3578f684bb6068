using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The UI frame and the screens: the jobs of issue 4, each from the main menu's button.</summary>
    public class UITests : GameTest
    {
        readonly GameData gd;
        readonly Panel_Main main;

        public UITests()
        {
            DataManager.I.Init();
            gd = DataManager.I.currData;
            gd.CoinLotteryForFree = false;
            gd.DiamondLotteryForFree = false;
            // the managers InstanceHolder makes, then the scene's UI root
            new GameObject("AudioManager").AddComponent<AudioManager>().Init();
            new GameObject("TextureMgr").AddComponent<TextureMgr>();
            new GameObject("OpenIABEventManager").AddComponent<OpenIABEventManager>();
            new GameObject("OpenIABHandler").AddComponent<OpenIABHandler>();
            MallManager.Instance.Init();
            LotteryManager.Instance.Init();
            MainScene.BuildUIRoot();
            main = Panel_Main.Instance;
            Engine.Run(2);
        }

        static void Click(GameObject go)
        {
            go.SendMessage("OnClick");
            Engine.Run(2);
        }

        static void Click(Component c, string path)
        {
            Click(c.transform.Find(path).gameObject);
        }

        /// <summary>Unfolds the main menu and clicks its button.</summary>
        void MenuClick(GameObject button)
        {
            if (main.IsFolding())
            {
                Click(main.btnShow);
                Assert.True(Engine.RunUntil(() => !main.PlayingFoldingAnim(), 100));
            }
            Click(button);
        }

        static void NoErrors()
        {
            Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
        }

        static string Tip()
        {
            UITips_panel tips = Object.FindObjectOfType<UITips_panel>();
            return tips == null ? null : tips.lab_content.text;
        }

        int Owned()
        {
            return gd.items.Sum(i => i.amount) + gd.pokemons.Count + gd.store.Count;
        }

        [Fact]
        public void MainMenuFoldsAndUnfolds()
        {
            Assert.True(main.IsFolding());
            Click(main.btnShow);
            Engine.RunSeconds(1f);
            Assert.False(main.IsFolding());
            Assert.Equal(new Vector3(0, 100, 0), main.verList[0].transform.localPosition);
            Assert.Equal(1f, main.horList[3].GetComponent<UISprite>().alpha);
            Assert.False(Panel_Control.Instance.btnUp.activeSelf);
            Assert.Equal("Minus", main.showIcon.spriteName);

            Click(main.btnShow);
            Engine.RunSeconds(1f);
            Assert.True(main.IsFolding());
            Assert.Equal(main.btnShow.transform.localPosition, main.verList[6].transform.localPosition);
            Assert.Equal(0f, main.verList[6].GetComponent<UISprite>().alpha);
            Assert.True(Panel_Control.Instance.btnUp.activeSelf);
            NoErrors();
        }

        [Fact]
        public void LotteryDrawsWithGoldAndDiamondsAndTipsWithoutMoney()
        {
            gd.gold = 5000;
            gd.diamond = 300;
            MenuClick(main.verList[4]);
            Panel_lottery lottery = Panel_lottery.Instance;
            Assert.True(Panel_Money.Instance.root.activeSelf);

            int owned = Owned();
            Click(lottery, "btn_gold_one");
            Assert.Contains(gd.GetGold(), new[] { 3000, 4000 });
            Assert.True(Owned() > owned || gd.GetGold() == 4000);

            owned = Owned();
            Click(lottery, "btn_diamond_ten");
            LotteryItem[] prizes = lottery.transform.Find("root2/pan2").GetComponentsInChildren<LotteryItem>();
            Assert.Equal(10, prizes.Length);
            Assert.True(Engine.RunUntil(() => prizes.All(p => p.transform.Find("lab_name").GetComponent<UILabel>().text != ""), 600));
            Assert.Equal(0, (gd.GetDiamond() - 30) % 10);
            Assert.True(Owned() > owned || gd.GetDiamond() > 30);

            gd.gold = 100;
            Click(lottery, "btn_gold_one");
            Assert.Equal(100, gd.GetGold());
            Assert.Equal("Not enough gold to draw.", Tip());
            NoErrors();
        }

        [Fact]
        public void MallBuysWithGoldAndDiamondsAndMoneyStaysUnpaid()
        {
            gd.gold = 1000;
            gd.diamond = 10;
            int balls = gd.GetItemAmount(3004);
            MenuClick(main.verList[0]);
            Panel_Mall mall = Panel_Mall.Instance;
            Click(mall, "tabs/Boutique");
            Click(mall, "Scroll/Table/000/btn_buy");
            Assert.Equal(800, gd.GetGold());
            Assert.Equal(balls + 1, gd.GetItemAmount(3004));
            Click(mall, "Scroll/Table/001/btn_buy");
            Assert.Equal(5, gd.GetDiamond());
            Assert.Equal(1, gd.GetItemAmount(3140));

            Click(mall, "tabs/DiamondRecharge");
            Assert.Equal("$0.99", mall.transform.Find("Scroll/Table/000/lab_payCount").GetComponent<UILabel>().text);
            Click(mall, "Scroll/Table/000/btn_BuyDiamond");
            Assert.Equal(5, gd.GetDiamond());
            Assert.Equal("The purchase was not paid.", Tip());
            NoErrors();
        }

        [Fact]
        public void AchievementRewardIsClaimedOnce()
        {
            gd.CapturePokemon(Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(10043).RandomPokemon(5));
            int diamonds = gd.GetDiamond();
            MenuClick(main.verList[2]);
            UIAchievement ui = UIAchievement.Instance;
            Assert.True(ui.transform.Find("tabs/pm/mark").gameObject.activeSelf);
            GameObject get = ui.transform.Find("Scroll/Table/000/getBtn").gameObject;
            Assert.True(get.activeSelf);
            Assert.False(ui.transform.Find("Scroll/Table/001/getBtn").gameObject.activeSelf);
            Click(get);
            Assert.Equal(diamonds + 20, gd.GetDiamond());
            Assert.Equal(10, gd.achiPoint);
            Assert.False(get.activeSelf);
            Assert.False(ui.transform.Find("tabs/pm/mark").gameObject.activeSelf);

            // the claim is in the save: after a load and a new panel, the row stays claimed
            DataManager.I.Init();
            Click(ui, "btnBack");
            MenuClick(main.verList[2]);
            Assert.False(UIAchievement.Instance.transform.Find("Scroll/Table/000/getBtn").gameObject.activeSelf);
            Assert.True(UIAchievement.Instance.transform.Find("Scroll/Table/000/complete").gameObject.activeSelf);
            Assert.Equal(diamonds + 20, DataManager.I.currData.GetDiamond());
            NoErrors();
        }

        /// <summary>Shows a pokemon's stats panel (Panel_Details), as the pokemon menu does.</summary>
        UIAbilityMenu OpenDetails(PokemonData pd)
        {
            UIAbilityMenu.current = pd;
            GameUIControl.Instance.LoadUINP(GameUIType.Panel_Details, null);
            Engine.Run(2);
            return UIAbilityMenu.Instance;
        }

        [Fact]
        public void SkillSwapNeedsTheSwapItem()
        {
            PokemonData pd = Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(10019).RandomPokemon(50);
            int left = pd.skillEquiped[0].hashId, right = pd.skillLearned[0].hashId;
            Click(OpenDetails(pd), "btnSkill");
            UISkillSettings ui = UISkillSettings.Instance;
            Click(ui, "tabLeft/" + ui.transform.Find("tabLeft").GetChild(0).name);
            Click(ui, "tabRight/" + ui.transform.Find("tabRight").GetChild(0).name);
            Click(ui, "btnSwap");
            Assert.Equal("You need a skill swap item.", UIConfirmationBox.Instance.labContent.text);
            Assert.Equal(left, pd.skillEquiped[0].hashId);

            Click(UIConfirmationBox.Instance.btnAccept);
            gd.UpdateItemAmount(3125, 1);
            ui.UpdatePanel();
            Engine.Run(2);
            Click(ui.transform.Find("tabLeft").GetChild(0).gameObject);
            Click(ui.transform.Find("tabRight").GetChild(0).gameObject);
            Click(ui, "btnSwap");
            Assert.Equal(right, pd.skillEquiped[0].hashId);
            Assert.Equal(left, pd.skillLearned[0].hashId);
            Assert.Equal(0, gd.GetItemAmount(3125));
            NoErrors();
        }

        [Fact]
        public void TemperCardChangesTheTemper()
        {
            PokemonData pd = gd.GetPokemon(0);
            pd.temper = 0;
            gd.UpdateItemAmount(3202, 1);
            UIAbilityMenu menu = OpenDetails(pd);
            Click(menu, "btnTemper");
            UITemperBlock block = UITemperBlock.Instance;
            Engine.Run(5);
            Click(block.transform.Find("table").GetChild(0).Find("accept").gameObject);
            Assert.Equal("Use this temper card?", UIConfirmationBox.Instance.labContent.text);
            Click(UIConfirmationBox.Instance.btnAccept);
            Engine.RunSeconds(0.2f);
            Assert.Equal(1, pd.temper);
            Assert.Equal(0, gd.GetItemAmount(3202));
            Assert.Contains(pd.GetTemper(), UIConfirmationBox.Instance.labContent.text);
            NoErrors();
        }

        [Fact]
        public void AbilityFruitsRaiseAnIndividualValueForDiamonds()
        {
            PokemonData pd = gd.GetPokemon(0);
            pd.individual.attack = 10;
            gd.diamond = 25;
            UIAbilityMenu menu = OpenDetails(pd);
            Click(menu, "stats/attack/add");
            UIBuyPanel buy = UIBuyPanel.Instance;
            Click(buy, "btn_add");
            Click(buy, "btn_add");
            Click(buy, "btn_confirm");
            Assert.Equal(12, pd.individual.attack);
            Assert.Equal(5, gd.GetDiamond());
            Assert.Equal("12", menu.transform.Find("stats/attack/value").GetComponent<UILabel>().text);
            NoErrors();
        }
    }
}
