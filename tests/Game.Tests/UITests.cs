/*
 * Drives the game's panels through simulated clicks on the real UI objects and checks the saved
 * game data `gd` after each step. Each test starts the game, often with a setup delegate that
 * edits the data before loading, and opens a screen from the main menu's lists. It then clicks
 * named child objects and asserts on money, item counts, labels and the tip text. Clicks and
 * engine steps run in order, so an assertion right after a click sees that click's effect. The
 * tests close with `NoErrors`, except the battle-music test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The UI frame and the screens, each from the main menu's button.</summary>
    public class UITests : GameTest
    {
        /// <summary>
        /// Shortcut to the live main menu singleton. It is re-read on each use, so it also works
        /// after `Restart` brings up a new instance.
        /// </summary>
        static Panel_Main main { get { return Panel_Main.Instance; } }

        /// <summary>
        /// Counts everything a lottery prize can add: every item's amount plus party and box
        /// pokemon. A draw that gives a prize raises the total by at least one.
        /// </summary>
        int Owned()
        {
            return gd.items.Sum(i => i.amount) + gd.pokemons.Count + gd.store.Count;
        }

        [Fact]
        public void MainMenuFoldsAndUnfolds()
        {
            // The menu starts folded. One click on `btnShow` plus a second of animation unfolds
            // it, and a second click folds it back.
            StartGame();
            Assert.True(main.IsFolding());
            Click(main.btnShow);
            Engine.RunSeconds(1f);
            Assert.False(main.IsFolding());
            Assert.Equal(new Vector3(0, 100, 0), main.verList[0].transform.localPosition);
            Assert.Equal(1f, main.horList[3].GetComponent<UISprite>().alpha);
            // The control pad's up button is hidden while the menu is open and shown again once it
            // folds.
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
        public void LotteryDrawsFreeOnceThenWithGoldDiamondsAndTickets()
        {
            // Starts broke with 300 diamonds and one free gold draw, so the first gold draw costs
            // nothing.
            StartGame(g =>
            {
                g.gold = 0;
                g.diamond = 300;
                g.CoinLotteryForFree = true;
                g.DiamondLotteryForFree = false;
            });
            MenuClick(main.verList[4]);
            Panel_lottery lottery = Panel_lottery.Instance;
            Assert.True(Panel_Money.Instance.root.activeSelf);
            // The free draw is marked by the `gold_one_free` child while `CoinLotteryForFree` is
            // set.
            Assert.True(lottery.transform.Find("gold_one_free").gameObject.activeSelf);
            Click(lottery, "btn_gold_one");
            Assert.False(gd.CoinLotteryForFree);
            // The free draw uses up the flag. Gold stays 0 unless the prize itself was gold, which
            // gives 1000.
            Assert.Contains(gd.GetGold(), new[] { 0, 1000 });
            int gold = gd.GetGold();
            Click(lottery, "btn_gold_one");
            Assert.Equal(gold, gd.GetGold());
            Assert.Equal("Not enough gold to draw.", Tip());
            // A ten draw is refused even at 17999 gold, so it costs more than that. The balance is
            // left untouched.
            gd.gold = 17999;
            Click(lottery, "btn_gold_ten");
            Assert.Equal(17999, gd.GetGold());
            // ticket draws take three tickets
            gd.UpdateItemAmount(3910, 2);
            Click(lottery, "btn_ticket_diamond");
            Assert.Equal("You need 3 diamond tickets.", Tip());
            Assert.Equal(2, gd.GetItemAmount(3910));
            gd.UpdateItemAmount(3910, 2);
            Click(lottery, "btn_ticket_diamond");
            Assert.Contains(gd.GetItemAmount(3910), new[] { 1, 2 });

            // A single gold draw costs 2000: 5000 falls to 3000, or to 4000 when the prize is 1000
            // gold. So either an item was gained or gold came back.
            gd.gold = 5000;
            int owned = Owned();
            Click(lottery, "btn_gold_one");
            Assert.Contains(gd.GetGold(), new[] { 3000, 4000 });
            Assert.True(Owned() > owned || gd.GetGold() == 4000);

            owned = Owned();
            // Ten diamond draws show ten `LotteryItem` prize cells. The test waits up to 600 steps
            // until every name label is filled in.
            Click(lottery, "btn_diamond_ten");
            LotteryItem[] prizes = lottery.transform.Find("root2/pan2").GetComponentsInChildren<LotteryItem>();
            Assert.Equal(10, prizes.Length);
            Assert.True(Engine.RunUntil(() => prizes.All(p => p.transform.Find("lab_name").GetComponent<UILabel>().text != ""), 600));
            // The ten draws cost 270, so 300 falls to 30. Any diamond prize comes in tens, which
            // keeps `(diamonds - 30) % 10` at 0.
            Assert.Equal(0, (gd.GetDiamond() - 30) % 10);
            Assert.True(Owned() > owned || gd.GetDiamond() > 30);

            // again clicked twice before the first ten draws end: both are paid and each gives its ten prizes
            gd.diamond = 540;
            // Scores prizes in single units: a pokemon, one ticket or item 3125, three of items
            // 3140 or 3032, or ten diamonds. Each draw then adds exactly one to the score.
            System.Func<int> got = () => gd.pokemons.Count + gd.store.Count + (gd.GetItemAmount(3140) + gd.GetItemAmount(3032)) / 3
                + gd.GetItemAmount(3910) + gd.GetItemAmount(3125) + gd.GetDiamond() / 10;
            int before = got();
            // The first "again" goes straight to `OnClick` with no engine step, so the second
            // click comes before the first ten draws finish.
            lottery.transform.Find("btn_pan2_again").gameObject.SendMessage("OnClick");
            Click(lottery, "btn_pan2_again");
            Engine.Run(30);
            // Both clicks are paid: 540 diamonds is 54 units of ten, all spent. Twenty prizes come
            // back, so the score is before - 54 + 20.
            Assert.Equal(before - 54 + 20, got());

            NoErrors();
        }

        [Fact]
        public void MallBuysWithGoldAndDiamondsRefusesShortMoneyAndGivesMoneyEntriesOnlyWhenPaid()
        {
            StartGame(g =>
            {
                g.gold = 1000;
                g.diamond = 10;
            });
            int balls = gd.GetItemAmount(3004);
            MenuClick(main.verList[0]);
            Panel_Mall mall = Panel_Mall.Instance;
            Click(mall, "tabs/Boutique");
            Click(mall, "Scroll/Table/000/btn_buy");
            // Boutique row 000 costs 200 gold (1000 to 800) and adds one of item 3004. Row 001
            // costs 5 diamonds (10 to 5) and adds item 3140.
            Assert.Equal(800, gd.GetGold());
            Assert.Equal(balls + 1, gd.GetItemAmount(3004));
            Click(mall, "Scroll/Table/001/btn_buy");
            Assert.Equal(5, gd.GetDiamond());
            Assert.Equal(1, gd.GetItemAmount(3140));

            gd.gold = 100;
            gd.diamond = 0;
            // With 100 gold and 0 diamonds both rows are refused with their own tip, and nothing
            // is spent or added.
            Click(mall, "Scroll/Table/000/btn_buy");
            Assert.Equal("Not enough gold.", Tip());
            Click(mall, "Scroll/Table/001/btn_buy");
            Assert.Equal("Not enough diamonds.", Tip());
            Assert.Equal(100, gd.GetGold());
            Assert.Equal(balls + 1, gd.GetItemAmount(3004));

            // money entries stay unpaid; only the store's own message (here the test's) makes one paid
            Click(mall, "tabs/DiamondRecharge");
            Assert.Equal("$0.99", mall.transform.Find("Scroll/Table/000/lab_payCount").GetComponent<UILabel>().text);
            // A normal click on a recharge row leaves diamonds at 0 and tips that the purchase was
            // not paid.
            Click(mall, "Scroll/Table/000/btn_BuyDiamond");
            Assert.Equal(0, gd.GetDiamond());
            Assert.Equal("The purchase was not paid.", Tip());
            // This click is sent directly, then the store's `OnPurchaseSucceeded` message for the
            // product id `mall_4100` is faked. Only that message credits the 60 diamonds, and the
            // tip ends with the amount.
            mall.transform.Find("Scroll/Table/000/btn_BuyDiamond").gameObject.SendMessage("OnClick");
            Object.FindObjectOfType<OpenIABEventManager>().gameObject.SendMessage("OnPurchaseSucceeded", "mall_4100");
            Engine.Run(2);
            Assert.Equal(60, gd.GetDiamond());
            Assert.EndsWith("x60.", Tip());
            NoErrors();
        }

        [Fact]
        public void AchievementRewardIsClaimedOnce()
        {
            // Capturing pokemon 10043 at level 5 makes the first row of the pokemon tab claimable,
            // and the tab shows its mark.
            StartGame(g => g.CapturePokemon(Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(10043).RandomPokemon(5)));
            int diamonds = gd.GetDiamond();
            MenuClick(main.verList[2]);
            UIAchievement ui = UIAchievement.Instance;
            Assert.True(ui.transform.Find("tabs/pm/mark").gameObject.activeSelf);
            GameObject get = ui.transform.Find("Scroll/Table/000/getBtn").gameObject;
            Assert.True(get.activeSelf);
            Assert.False(ui.transform.Find("Scroll/Table/001/getBtn").gameObject.activeSelf);
            // Claiming gives 20 diamonds and 10 achievement points, then hides both the button and
            // the tab mark.
            Click(get);
            Assert.Equal(diamonds + 20, gd.GetDiamond());
            Assert.Equal(10, gd.achiPoint);
            Assert.False(get.activeSelf);
            Assert.False(ui.transform.Find("tabs/pm/mark").gameObject.activeSelf);

            // the claim is in the save: on the next start, the row stays claimed
            Restart();
            StartGame();
            MenuClick(main.verList[2]);
            Assert.False(UIAchievement.Instance.transform.Find("Scroll/Table/000/getBtn").gameObject.activeSelf);
            Assert.True(UIAchievement.Instance.transform.Find("Scroll/Table/000/complete").gameObject.activeSelf);
            Assert.Equal(diamonds + 20, gd.GetDiamond());
            NoErrors();
        }

        /// <summary>Opens the party panel from the main menu and the first pokemon's stats panel (Panel_Details) from its row.</summary>
        static UIAbilityMenu OpenDetails()
        {
            // `horList[1]` is the party button. The first row of the party list opens the stats
            // panel.
            MenuClick(main.horList[1]);
            Click(UIPokemonMenu.Instance.list.transform.GetChild(0).gameObject);
            return UIAbilityMenu.Instance;
        }

        [Fact]
        public void PartyPanelOpenedAgainListsThePartyAnew()
        {
            StartGame();
            // Opening, returning and opening again must rebuild the list. The first child is still
            // `row1` at the origin, not a row appended after the old ones.
            MenuClick(main.horList[1]);
            Click(UIPokemonMenu.Instance.returnBtn);
            MenuClick(main.horList[1]);
            Transform row = UIPokemonMenu.Instance.list.transform.GetChild(0);
            Assert.Equal(("row1", Vector3.zero), (row.name, row.localPosition));
            NoErrors();
        }

        [Fact]
        public void SkillSwapNeedsTheSwapItem()
        {
            // Puts pokemon 10019 at level 50 in the first party slot, so it has both equipped and
            // learned skills to swap.
            StartGame(g => g.pokemons[0] = Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(10019).RandomPokemon(50));
            PokemonData pd = gd.GetPokemon(0);
            int left = pd.skillEquiped[0].hashId, right = pd.skillLearned[0].hashId;
            Click(OpenDetails(), "btnSkill");
            UISkillSettings ui = UISkillSettings.Instance;
            // The first entry of `tabLeft` picks the first equipped skill, and the first of
            // `tabRight` the first learned one.
            Click(ui.transform.Find("tabLeft").GetChild(0).gameObject);
            Click(ui.transform.Find("tabRight").GetChild(0).gameObject);
            Click(ui, "btnSwap");
            // Without item 3125 the swap is refused in a confirmation box and the equipped skill
            // is unchanged.
            Assert.Equal("You need a skill swap item.", UIConfirmationBox.Instance.labContent.text);
            Assert.Equal(left, pd.skillEquiped[0].hashId);

            // The refusal box is closed before the item is added and the swap is tried again. This
            // time the two skills trade places and one item 3125 is used.
            Click(UIConfirmationBox.Instance.btnAccept);
            gd.UpdateItemAmount(3125, 1);
            Click(ui, "btnSwap");
            Assert.Equal(right, pd.skillEquiped[0].hashId);
            Assert.Equal(left, pd.skillLearned[0].hashId);
            Assert.Equal(0, gd.GetItemAmount(3125));
            NoErrors();
        }

        [Fact]
        public void TemperCardChangesTheTemper()
        {
            StartGame(g =>
            {
                // Temper 0 and one card of item 3202. The first row of the temper table changes
                // the temper to 1.
                g.GetPokemon(0).temper = 0;
                g.UpdateItemAmount(3202, 1);
            });
            PokemonData pd = gd.GetPokemon(0);
            UIAbilityMenu menu = OpenDetails();
            Click(menu, "btnTemper");
            UITemperBlock block = UITemperBlock.Instance;
            // Lets the temper block build its table before its first row is clicked.
            Engine.Run(5);
            Click(block.transform.Find("table").GetChild(0).Find("accept").gameObject);
            Assert.Equal("Use this temper card?", UIConfirmationBox.Instance.labContent.text);
            Click(UIConfirmationBox.Instance.btnAccept);
            // After 0.2 seconds the new temper is set and the card used. The result box names the
            // new temper by the text `GetTemper` returns.
            Engine.RunSeconds(0.2f);
            Assert.Equal(1, pd.temper);
            Assert.Equal(0, gd.GetItemAmount(3202));
            Assert.Contains(pd.GetTemper(), UIConfirmationBox.Instance.labContent.text);

            // a card of the temper it already has changes nothing and is kept
            gd.UpdateItemAmount(3202, 1);
            // Closes the result box, then tries the first row's card again. The pokemon already
            // has temper 1, so nothing changes and the new card stays.
            Click(UIConfirmationBox.Instance.btnAccept);
            Engine.Run(5);
            Click(block.transform.Find("table").GetChild(0).Find("accept").gameObject);
            Click(UIConfirmationBox.Instance.btnAccept);
            Assert.Equal(1, pd.temper);
            Assert.Equal(1, gd.GetItemAmount(3202));
            NoErrors();
        }

        [Fact]
        public void AbilityFruitsRaiseAnIndividualValueForDiamondsUpToTheMaximum()
        {
            StartGame(g =>
            {
                // Attack starts at 10 and speed at 30, which is one below the cap. The 25 diamonds
                // pay for exactly two fruits.
                g.GetPokemon(0).individual.attack = 10;
                g.GetPokemon(0).individual.speed = 30;
                g.diamond = 25;
            });
            PokemonData pd = gd.GetPokemon(0);
            UIAbilityMenu menu = OpenDetails();
            Click(menu, "stats/attack/add");
            UIBuyPanel buy = UIBuyPanel.Instance;
            // The buy count starts at 0 and each `btn_add` adds one. Two fruits raise attack 10 to
            // 12 and cost 20 diamonds, 10 each, leaving 5. The stat label updates too.
            Click(buy, "btn_add");
            Click(buy, "btn_add");
            Click(buy, "btn_confirm");
            Assert.Equal(12, pd.individual.attack);
            Assert.Equal(5, gd.GetDiamond());
            Assert.Equal("12", menu.transform.Find("stats/attack/value").GetComponent<UILabel>().text);

            // one short of the maximum: a second fruit is refused; then too few diamonds for one
            Click(menu, "stats/speed/add");
            buy = UIBuyPanel.Instance;
            // Speed 30 has room for one more point, so the second add is refused with a tip and
            // the count stays 1.
            Click(buy, "btn_add");
            Click(buy, "btn_add");
            Assert.Equal("That stat is at its maximum.", Tip());
            Assert.Equal("1", buy.transform.Find("lab_buyCount").GetComponent<UILabel>().text);
            // One fruit costs 10 and only 5 diamonds are left, so the confirm is refused. Speed
            // and diamonds stay as they were.
            Click(buy, "btn_confirm");
            Assert.Equal("Not enough diamonds.", Tip());
            Assert.Equal(30, pd.individual.speed);
            Assert.Equal(5, gd.GetDiamond());
            NoErrors();
        }

        [Fact]
        public void TheFruitFieldTakesASeedThenFertilizer()
        {
            // The player faces the empty fruit field, holding two of item 3133 and one each of
            // items 3127 and 3131.
            StartAt(GameAreaType.TEST_T1, 136, 24, RoleDir.right, g =>
            {
                g.UpdateItemAmount(3133, 2);
                g.UpdateItemAmount(3127, 1);
                g.UpdateItemAmount(3131, 1);
            });
            // A at the empty field opens the seed picker
            PressA();
            Panel_UseItems picker = Panel_UseItems.Instance;
            Transform tab = picker.transform.Find("tab");
            // Of the three items given, the picker offers two. Its first entry sows item 3133,
            // uses one of the two, and closes the picker; the destroyed panel compares equal to
            // null.
            Assert.Equal(2, tab.childCount);
            Click(tab.GetChild(0).gameObject);
            FruitLandData land;
            FruitLandMgr.FindFruitLandData(out land);
            Assert.Equal(3133, land.seedId);
            Assert.Equal(1, gd.GetItemAmount(3133));
            Assert.True(picker == null);

            // A at the sown field tells it is dry, then offers fertilizer and water: one button each
            PressA();
            // A at the sown field first shows the `k_fruit_dry` message. Accepting it opens the
            // picker again, and its first entry applies item 3127, the last one.
            Accept("k_fruit_dry");
            tab = Panel_UseItems.Instance.transform.Find("tab");
            Assert.Equal(2, tab.childCount);
            Click(tab.GetChild(0).gameObject);
            Assert.True(land.usedFertilizer);
            Assert.Equal(0, gd.GetItemAmount(3127));
            NoErrors();
        }

        [Fact]
        public void TheFishingButtonCastsTheRodAtThePond()
        {
            // Faces the pond with item 3051. The fishing button opens the picker, whose first
            // entry casts the line.
            StartAt(GameAreaType.TEST_T1, 125, 40, RoleDir.left, g => g.UpdateItemAmount(3051, 1));
            Click(Panel_Control.Instance.btnFishing);
            Click(Panel_UseItems.Instance.transform.Find("tab").GetChild(0).gameObject);
            // The pond has no fish in this setup, so the cast ends at once with the localized
            // no-fish tip and the picker closes.
            Assert.Equal(Localization.Get("k_data_nofish"), Tip());
            Assert.True(Panel_UseItems.Instance == null);
            NoErrors();
        }

        // ---- the rules the jobs rest on ----

        [Fact]
        public void AchievementProgressIsCountedFromTheSave()
        {
            // the first mission done, the next and the chapter open
            StartGame(g => StoryAt(g, 2102));
            AchievementTool tool = AchievementTool.Instance;
            AchievementMan table = AchievementMan.Instance;
            // Four boxes are not enough for the event achievement, and the fifth completes it.
            for (int i = 0; i < 4; i++)
            {
                tool.GetBox();
            }
            Assert.False(tool.CheckAchievementState(table.eventList));
            tool.GetBox();
            Assert.True(tool.CheckAchievementState(table.eventList));
            tool.CatchTimeSpace();
            gd.tsLayerData.maxLayer = 12;

            // Saves, then runs `Init` to reload from the save. The progress values below must be
            // rebuilt from the saved data: 5 matches the five boxes and 12 the `maxLayer` set
            // above.
            DataManager.I.TrySaveGameData(null);
            DataManager.I.Init();
            Assert.Equal(5, tool.ChooseAchievementType(table.eventList[0][0]));
            Assert.Equal(1, tool.ChooseAchievementType(table.fightList[0][0]));
            Assert.Equal(12, tool.ChooseAchievementType(table.fightList[0][1]));
            Assert.Equal(1, tool.ChooseAchievementType(table.missionList[0][0]));
            // With claimable progress, the main menu's achievement mark turns on.
            main.SetAchiMarkState();
            Assert.True(main.transform.Find("achiMark").gameObject.activeSelf);
            NoErrors();
        }

        [Fact]
        public void SelectPanelHandsOverThePickedPokemonAndCloses()
        {
            StartGame(g => g.CapturePokemon(Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(10043).RandomPokemon(5)));
            System.Collections.Generic.List<PokemonData> got = null;
            bool closed = false;
            GameObject panel = null;
            // Loads the select panel directly and passes it three things: a confirm callback that
            // stores the list and calls the given `close`, the value 1, and a close callback that
            // sets `closed`.
            GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Backpack_SelectPanel, go =>
            {
                panel = go;
                go.GetComponent<Panel_Backpack_SelectPanel>().ShowUI((list, close) => { got = list; close(); }, 1, () => closed = true);
            });
            // Confirming with nothing picked does not run the callback.
            Click(panel.transform, "btnConfirm");
            Assert.Null(got);
            // With 1 passed as the limit argument, picking row 0 after row 1 clears row 1's mark.
            Click(panel.transform, "Table/1");
            Click(panel.transform, "Table/0");
            Assert.False(panel.transform.Find("Table/1/selected").gameObject.activeSelf);
            // Confirming hands over only the party's first pokemon. The callback's `close()` runs
            // the close callback and destroys the panel.
            Click(panel.transform, "btnConfirm");
            Assert.Equal(new[] { gd.GetPokemon(0) }, got);
            Assert.True(closed);
            Assert.True(panel == null);
            NoErrors();
        }

        [Fact]
        public void ATipRunsTheCallbackItIsGivenThenGoes()
        {
            StartGame();
            bool done = false;
            // Builds a tip panel from its prefab under the UI root and gives it a callback. The
            // test waits up to 300 steps for the callback to run.
            UITips_panel tips = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load<GameObject>("UI/UITips_panel")).GetComponent<UITips_panel>();
            tips.SetContent("Saved.", new EventDelegate(() => done = true));
            Assert.True(Engine.RunUntil(() => done, 300));
            // One more step after the callback lets the panel remove itself, so no tip text is
            // left.
            Engine.Run(1);
            Assert.Null(Tip());
            NoErrors();
        }

        [Fact]
        public void BattleMusicReplacesTheAreaMusicUntilItStops()
        {
            StartGame();
            AudioManager audio = ResourceMgr<AudioClip, AudioManager>.Instance;
            // Takes the first `AudioSource` in the scene as the music player.
            AudioSource music = Object.FindObjectsOfType<AudioSource>()[0];
            audio.BGMAudioPlay(GameAreaType.TEST_T1);
            Assert.Equal("BGM_TEST_T1", music.clip.name);
            // While battle music plays, a request for TEST_T2's area music does not replace the
            // clip. Stopping the battle music switches to the last requested area, TEST_T2, and
            // keeps playing.
            audio.BattleBGMPlay(BattleSound.CombatMusic);
            audio.BGMAudioPlay(GameAreaType.TEST_T2);
            Assert.Equal("Battle_CombatMusic", music.clip.name);
            audio.BattleBGMStop();
            Assert.Equal("BGM_TEST_T2", music.clip.name);
            Assert.True(music.isPlaying);
        }

        [Fact]
        public void BackpackRecipesAreMadeFromTheirMaterialsAndRefusedWithout()
        {
            // the blending key is given by play (a chest of the field TEST_F3_A1)
            StartGame(g => g.UpdateItemAmount(3920, 1));
            // `verList[6]` opens the backpack. The recipe list is shown only because the player
            // holds item 3920.
            MenuClick(main.verList[6]);
            Transform backpack = GameObject.Find("UI Root/Panel_Backpack").transform;
            Assert.True(backpack.Find("recRoot").gameObject.activeSelf);
            // The 3140 recipe makes one of item 3140 and leaves two of item 3004 as the material.
            // The tip and the new backpack row at (0, -100) both show the new item.
            Click(backpack, "recRoot/Table/rec3140");
            Assert.Equal((2, 1), (gd.GetItemAmount(3004), gd.GetItemAmount(3140)));
            Assert.Equal("Made Great Ball x1.", Tip());
            Assert.Equal("1", backpack.Find("Table/3140/num").GetComponent<UILabel>().text);
            Assert.Equal(new Vector3(0, -100, 0), backpack.Find("Table/3140").localPosition);
            // The 3032 recipe is refused for lack of materials and none is made.
            Click(backpack, "recRoot/Table/rec3032");
            Assert.Equal("Not enough materials.", Tip());
            Assert.Equal(0, gd.GetItemAmount(3032));
            NoErrors();
        }
    }
}
