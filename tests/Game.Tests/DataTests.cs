using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The save and the game's data: the jobs of issue 3.</summary>
    public class DataTests : GameTest
    {
        GameData gd;

        public DataTests()
        {
            DataManager.I.Init();
            gd = DataManager.I.currData;
        }

        /// <summary>Clicks the award popup away until it is gone; returns the names it showed.</summary>
        static List<string> ClickAwaysAll()
        {
            GetAwardsManager ga = GetAwardsManager.Instance;
            var names = new List<string>();
            while (ga.popup.activeSelf && names.Count < 50)
            {
                names.Add(ga.labName.text + " " + ga.labAmount.text);
                ga.popup.SendMessage("OnClick");
            }
            return names;
        }

        [Fact]
        public void NewGameStartsWithASave()
        {
            Assert.True(File.Exists(DataManager.SavePath));
            Assert.NotEmpty(gd.GetPokemons());
            Assert.True(gd.GetPokemon(0).hp > 0);
            Assert.NotEmpty(gd.GetPokemon(0).skillEquiped);
            Assert.True(gd.GetGold() > 0);
            Assert.Equal(MapAreaType.TM_TEST, gd.mapType);
            Assert.Equal(GameAreaType.TEST_T1_H1_L2, gd.areaType);
        }

        [Fact]
        public void SavedValuesComeBackOnLoadFromCipherText()
        {
            gd.ChangeGold(1234);
            gd.UpdateItemAmount(3909, 2);
            int gold = gd.GetGold();
            PokemonData lead = gd.GetPokemon(0);
            bool done = false;
            DataManager.I.TrySaveGameData(() => done = true);
            Assert.True(done);
            string file = File.ReadAllText(DataManager.SavePath).Trim();
            Assert.Matches("^[0-9A-F]+$", file);
            Assert.Contains("\"gold\"", DataHandle.Instance.DecryptString(file));

            DataManager.I.currData = null;
            DataManager.I.Init();
            GameData loaded = DataManager.I.currData;
            Assert.Equal(gold, loaded.GetGold());
            Assert.Equal(2, loaded.GetItemAmount(3909));
            Assert.Equal(lead.hashId, loaded.GetPokemon(0).hashId);
            Assert.Equal(lead.hp, loaded.GetPokemon(0).hp);
            Assert.Equal(lead.skillEquiped.Select(s => s.hashId), loaded.GetPokemon(0).skillEquiped.Select(s => s.hashId));
        }

        [Fact]
        public void UnreadableSaveStartsANewGame()
        {
            File.WriteAllText(DataManager.SavePath, "not a save");
            DataManager.I.Init();
            Assert.Equal(3000, DataManager.I.currData.GetGold());
        }

        [Fact]
        public void ItemsAreAddedUsedUpAndCounted()
        {
            int balls = gd.GetItemAmount(3004);
            gd.AddItem(new ItemData() { hashId = 3004, amount = 3 });
            gd.AddItem(new ItemData() { hashId = 3125, amount = 1 });
            Assert.Equal(balls + 3, gd.GetItemAmount(3004));
            gd.UpdateItemAmount(3125, -1);
            Assert.False(gd.HasItem(3125));
            Assert.DoesNotContain(gd.items, i => i.hashId == 3125);
            gd.UpdateItemAmount(3052, 1);
            gd.UpdateItemAmount(3051, 1);
            Assert.Equal(new[] { 3051, 3052 }, gd.GetItems(new List<int>() { 3051, 3052, 3053 }).Select(i => i.hashId));
            gd.UpdateItemAmount(3201, 2);
            Assert.Equal(3201, gd.GetTemperItems().Single().hashId);
        }

        [Fact]
        public void ItemTableMakesTheRightItemClasses()
        {
            ItemMgr im = ItemMgr.Instance;
            Assert.IsType<TemperCard>(im.GetItem(3201));
            Assert.IsType<FishingPole>(im.GetItem(3053));
            Assert.IsType<Item>(im.GetItem(3004));
            Assert.Null(im.GetItem(10019));
            foreach (int id in new[] { 3046, 3047, 3048, 3125, 3131, 3147, 3164, 3909, 3910, 3911, 3915, 3916, 3920, 4001, 4002, 4003 })
                Assert.False(im.GetItem(id).GetName().StartsWith("k_"), "no name for item " + id);
        }

        [Fact]
        public void LotteryPrizesGoToPurseAndBag()
        {
            int gold = gd.GetGold();
            ItemMgr.Instance.GetItem(4001).ApplyUsingInLottery(100);
            ItemMgr.Instance.GetItem(4003).ApplyUsingInLottery(5);
            ItemMgr.Instance.GetItem(3910).ApplyUsingInLottery(2);
            Assert.Equal(gold + 100, gd.GetGold());
            Assert.Equal(5, gd.GetDiamond());
            Assert.Equal(2, gd.GetItemAmount(3910));
        }

        [Fact]
        public void CapturedPokemonsFillThePartyThenTheBox()
        {
            PokemonDataInDB db = Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(10043);
            while (gd.GetPokemons().Count < GameData.PartySize)
                Assert.True(gd.CapturePokemon(db.RandomPokemon(3)));
            Assert.Empty(gd.store);
            PokemonData extra = db.RandomPokemon(4);
            Assert.True(gd.CapturePokemon(extra));
            Assert.Equal(GameData.PartySize, gd.GetPokemons().Count);
            Assert.Same(extra, gd.store.Single());

            PokemonData second = gd.GetPokemon(1);
            gd.BagRemovePokemon(second);
            Assert.Equal(GameData.PartySize - 1, gd.GetPokemons().Count);
            Assert.DoesNotContain(second, gd.GetPokemons());
        }

        [Fact]
        public void BattleDropsAddGoldAndItemsWithAPopupEach()
        {
            var result = new BattleResult() { leftWinner = true };
            var foes = new List<BattlePkm>() { new BattlePkm() { hashId = 10020, pmAiSettingID = 2001 }, new BattlePkm() { hashId = 10043, pmAiSettingID = 2005 } };
            int gold = gd.GetGold();
            int greatBalls = gd.GetItemAmount(3140);
            BattlePMFallAward.GetPMAward(result, foes);
            Assert.Equal(result.awardIds.Count, result.awardAmounts.Count);
            Assert.Equal(2, result.awardIds.Count(id => id == 4001));
            Assert.Contains(3140, result.awardIds);

            BattlePMFallAward.PMFallAwards(result);
            int goldWon = Enumerable.Range(0, result.awardIds.Count).Where(i => result.awardIds[i] == 4001).Sum(i => result.awardAmounts[i]);
            Assert.Equal(gold + goldWon, gd.GetGold());
            Assert.True(gd.GetItemAmount(3140) > greatBalls);
            List<string> shown = ClickAwaysAll();
            Assert.Equal(result.awardIds.Count, shown.Count);
            Assert.StartsWith("Gold x", shown[0]);
            Assert.Empty(Engine.errors);
        }

        [Fact]
        public void GodMonsterDropsGiveItsShardsByItsHealth()
        {
            var result = new BattleResult() { leftWinner = true };
            var god = new List<BattlePkm>() { new BattlePkm() { hashId = 10072, pmAiSettingID = 3006, health = 5, maxHealth = 100 } };
            BattlePMFallAward.GetGodPMAward(result, god);
            BattlePMFallAward.PMFallAwards(result);
            BattlePMFallAward.GodPMFallAwards(result, god);
            Assert.Equal(7, gd.GetItemAmount(3149));
            Assert.Equal(new[] { "Gold", "Pyronix Shard x7" }, ClickAwaysAll().Select(s => s.StartsWith("Gold") ? "Gold" : s));

            // A first battle left above half health still gives one shard.
            var healthy = new List<BattlePkm>() { new BattlePkm() { hashId = 10070, pmAiSettingID = 3002, health = 90, maxHealth = 100 } };
            result = new BattleResult();
            BattlePMFallAward.GetGodPMAward(result, healthy);
            BattlePMFallAward.GodPMFallAwards(result, healthy);
            BattlePMFallAward.GodPMFallAwards(result, healthy);
            Assert.Equal(1, gd.GetItemAmount(3147));
        }

        [Fact]
        public void MissionAwardsOfEachTypeReachTheSave()
        {
            int gold = gd.GetGold();
            int party = gd.GetPokemons().Count;
            Assert.True(new MissionAward() { awardType = AwardType.Gold, icon = "g" }.TryGet(200));
            Assert.True(new MissionAward() { awardType = AwardType.Exp, icon = "e" }.TryGet(30));
            Assert.True(new MissionAward() { awardType = AwardType.Diamond, icon = "d" }.TryGet(7));
            Assert.True(new MissionAward() { awardType = AwardType.Item, data = new List<int>() { 3125 }, icon = "i" }.TryGet(2));
            Assert.True(new MissionAward() { awardType = AwardType.Pokemon, data = new List<int>() { 10046 }, icon = "p" }.TryGet(1));
            Assert.True(new MissionAward() { awardType = AwardType.AcPoint, icon = "a" }.TryGet(15));
            Assert.Equal(gold + 200, gd.GetGold());
            Assert.Equal(30, gd.exp2);
            Assert.Equal(7, gd.GetDiamond());
            Assert.Equal(2, gd.GetItemAmount(3125));
            Assert.Equal(15, gd.achiPoint);
            Assert.Equal(party + 1, gd.GetPokemons().Count);
            PokemonData got = gd.GetPokemons().Last();
            Assert.Equal(10046, got.hashId);
            Assert.Equal(1, got.lv);
            Assert.Equal(new[] { "Gold x200", "Exp x30", "Diamond x7", "Skill Swap Card x2", "Splashfin x1", "Achievement points x15" }, ClickAwaysAll());
        }
    }
}
