/*
 * Exercises the save file and the game's data end to end: saving and reloading through the hex
 * cipher, the item bag, prizes, the party and its overflow box, battle and mission awards with
 * their popups, creature stats, experience and skills, area encounter tables and super evolution.
 * Each test starts from a freshly initialised DataManager and works on the current save through
 * gd. Award tests apply the prizes first and then read the popup back with ClickAllAway, so they
 * check both the save and what the player is shown.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The save and the game's data.</summary>
    public class DataTests : GameTest
    {
        public DataTests()
        {
            // Runs before every test so each one starts from a loaded or newly created save.
            DataManager.I.Init();
        }

        /// <summary>Clicks the award popup away until it is gone; returns the names it showed.</summary>
        static List<string> ClickAllAway()
        {
            GetAwardsManager ga = GetAwardsManager.Instance;
            var names = new List<string>();
            // The cap of 50 clicks ends the loop even if the popup never closes, so a broken popup
            // fails an assertion instead of hanging the run.
            while (ga.popup.activeSelf && names.Count < 50)
            {
                // Records the label as "name amount", for example "Gold x200", before the click
                // moves to the next award.
                names.Add(ga.labName.text + " " + ga.labAmount.text);
                ga.popup.SendMessage("OnClick");
            }
            return names;
        }

        [Fact]
        public void SavedValuesComeBackOnLoadFromCipherText()
        {
            gd.ChangeGold(1234);
            gd.UpdateItemAmount(3909, 2);
            int gold = gd.GetGold();
            PokemonData lead = gd.GetPokemon(0);
            bool done = false;
            // The callback has to run before TrySaveGameData returns, because done is checked on
            // the next line without waiting.
            DataManager.I.TrySaveGameData(() => done = true);
            Assert.True(done);
            string file = File.ReadAllText(DataManager.SavePath).Trim();
            // The file must hold only uppercase hex digits, so no field name or value is readable
            // in it.
            Assert.Matches("^[0-9A-F]+$", file);
            Assert.Contains("\"gold\"", DataHandle.Instance.DecryptString(file));

            // Clearing currData before Init makes Init read the file just written, rather than
            // keep the data still held in memory.
            DataManager.I.currData = null;
            DataManager.I.Init();
            GameData loaded = DataManager.I.currData;
            Assert.Equal(gold, loaded.GetGold());
            Assert.Equal(2, loaded.GetItemAmount(3909));
            Assert.Equal(lead.hashId, loaded.GetPokemon(0).hashId);
            Assert.Equal(lead.hp, loaded.GetPokemon(0).hp);
            // Compares equipped skills by id in order, so reordering or dropping a skill on load
            // fails here.
            Assert.Equal(lead.skillEquiped.Select(s => s.hashId), loaded.GetPokemon(0).skillEquiped.Select(s => s.hashId));
        }

        [Fact]
        public void UnreadableSaveStartsANewGame()
        {
            File.WriteAllText(DataManager.SavePath, "not a save");
            DataManager.I.Init();
            // 3000 is the gold a brand-new save starts with, which shows the unreadable text was
            // thrown away.
            Assert.Equal(3000, DataManager.I.currData.GetGold());
            // The bad file must be left as it was; starting a new game does not write over it
            // here.
            Assert.Equal("not a save", File.ReadAllText(DataManager.SavePath));
        }

        [Fact]
        public void ItemsAreAddedUsedUpAndCounted()
        {
            int balls = gd.GetItemAmount(3004);
            // AddItem adds to an existing stack, so three more of 3004 raise its count by three.
            gd.AddItem(new ItemData() { hashId = 3004, amount = 3 });
            gd.AddItem(new ItemData() { hashId = 3125, amount = 1 });
            Assert.Equal(balls + 3, gd.GetItemAmount(3004));
            gd.UpdateItemAmount(3125, -1);
            // Using the only 3125 brings it to zero, and the entry must leave the bag, not stay at
            // amount 0.
            Assert.False(gd.HasItem(3125));
            Assert.DoesNotContain(gd.items, i => i.hashId == 3125);
            gd.UpdateItemAmount(3125, -1);
            // Taking more than is held, or taking from an item no longer held, clamps at zero and
            // leaves no entry with zero or a negative amount.
            gd.UpdateItemAmount(3004, -1000);
            Assert.Equal(0, gd.GetItemAmount(3125) + gd.GetItemAmount(3004));
            Assert.DoesNotContain(gd.items, i => i.amount <= 0);
            gd.UpdateItemAmount(3052, 1);
            gd.UpdateItemAmount(3051, 1);
            // 3052 was added before 3051, yet the result comes back as 3051 then 3052, so it does
            // not follow the order items were added; 3053, never held, is left out.
            Assert.Equal(new[] { 3051, 3052 }, gd.GetItems(new List<int>() { 3051, 3052, 3053 }).Select(i => i.hashId));
            gd.UpdateItemAmount(3201, 2);
            // Of everything held, only 3201 is counted as a temper item.
            Assert.Equal(3201, gd.GetTemperItems().Single().hashId);
        }

        [Fact]
        public void LotteryPrizesGoToPurseAndBag()
        {
            int gold = gd.GetGold();
            // Each lottery prize goes to a different place: 4001 adds gold, 4003 adds diamonds and
            // 3910 goes into the bag as an item.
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
            // Fills the party up to PartySize first, whatever it held before.
            while (gd.GetPokemons().Count < GameData.PartySize)
                Assert.True(gd.CapturePokemon(db.RandomPokemon(3)));
            Assert.Empty(gd.store);
            PokemonData extra = db.RandomPokemon(4);
            Assert.True(gd.CapturePokemon(extra));
            Assert.Equal(GameData.PartySize, gd.GetPokemons().Count);
            // Once the party is full the next capture still succeeds but goes to the box, and it
            // is the same object, not a copy.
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
            // Each of the two foes gives one gold entry, so 4001 appears twice.
            Assert.Equal(2, result.awardIds.Count(id => id == 4001));
            Assert.Contains(3140, result.awardIds);

            BattlePMFallAward.PMFallAwards(result);
            // Sums the amounts of every gold entry, because the gold won is random and has to be
            // read back from the result.
            int goldWon = Enumerable.Range(0, result.awardIds.Count).Where(i => result.awardIds[i] == 4001).Sum(i => result.awardAmounts[i]);
            Assert.Equal(gold + goldWon, gd.GetGold());
            Assert.True(gd.GetItemAmount(3140) > greatBalls);
            List<string> shown = ClickAllAway();
            // One popup is shown per award entry, with gold shown first.
            Assert.Equal(result.awardIds.Count, shown.Count);
            Assert.StartsWith("Gold x", shown[0]);
            Assert.Empty(Engine.errors);
        }

        [Fact]
        public void GodMonsterDropsGiveItsShardsByItsHealth()
        {
            var result = new BattleResult() { leftWinner = true };
            var god = new List<BattlePkm>() { new BattlePkm() { hashId = 10072, pmAiSettingID = 3006, health = 5, maxHealth = 100 } };
            // A foe left at 5 of 100 health gives 7 shards of 3149.
            BattlePMFallAward.GetGodPMAward(result, god);
            BattlePMFallAward.PMFallAwards(result);
            BattlePMFallAward.GodPMFallAwards(result, god);
            Assert.Equal(7, gd.GetItemAmount(3149));
            // The gold label carries a random amount, so only its prefix is compared; the shard
            // popup follows the gold one.
            Assert.Equal(new[] { "Gold", "Pyronix Shard x7" }, ClickAllAway().Select(s => s.StartsWith("Gold") ? "Gold" : s));

            // A first battle left above half health still gives one shard.
            var healthy = new List<BattlePkm>() { new BattlePkm() { hashId = 10070, pmAiSettingID = 3002, health = 90, maxHealth = 100 } };
            result = new BattleResult();
            BattlePMFallAward.GetGodPMAward(result, healthy);
            BattlePMFallAward.GodPMFallAwards(result, healthy);
            // Applying the same result a second time adds nothing, so the count stays at one.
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
            // Exp from a mission goes to the save's exp2, not to any creature.
            Assert.Equal(30, gd.exp2);
            Assert.Equal(7, gd.GetDiamond());
            Assert.Equal(2, gd.GetItemAmount(3125));
            Assert.Equal(15, gd.achiPoint);
            Assert.Equal(party + 1, gd.GetPokemons().Count);
            PokemonData got = gd.GetPokemons().Last();
            Assert.Equal(10046, got.hashId);
            // A creature given by a mission joins at the end of the party at level 1.
            Assert.Equal(1, got.lv);
            // The popup lists the awards in the order they were taken, each as its display name
            // and "x" amount.
            Assert.Equal(new[] { "Gold x200", "Exp x30", "Diamond x7", "Skill Swap Card x2", "Splashfin x1", "Achievement points x15" }, ClickAllAway());
        }

        /// <summary>
        /// Builds a creature of the given species and level, lets it learn the skills for that
        /// level, then fills its health and PP; the reset comes after learning so the PP covers the
        /// skills just learned.
        /// </summary>
        static PokemonData Make(int species, int lv)
        {
            PokemonData pd = new PokemonData() { hashId = species, lv = lv };
            pd.TryLearnNewSkill();
            pd.ResetHpAndPP();
            return pd;
        }

        [Fact]
        public void StatsComeFromSpeciesLevelIndividualAndEffortValues()
        {
            PokemonData pd = Make(10019, 5);
            PokemonAbility ability = pd.GetAbility();
            // Species 10019 at level 5 with no individual or effort values has 19 health, 10
            // attack and 11 special attack.
            Assert.Equal(19, ability.health);
            Assert.Equal(10, ability.attack);
            Assert.Equal(11, ability.specificAttack);
            pd.individual.attack = 31;
            pd.struggling.attack = 100;
            // An individual attack of 31 with 100 effort in attack raises level-5 attack from 10
            // to 13.
            Assert.Equal(13, pd.GetAbility().attack);
            pd.lv = 50;
            // Stats are computed again on each GetAbility call, so changing lv alone moves health
            // to 105 and attack to 88 at level 50.
            Assert.Equal(105, pd.GetAbility().health);
            Assert.Equal(88, pd.GetAbility().attack);
        }

        [Fact]
        public void ExpLevelsUpAndRestoresHealth()
        {
            PokemonData pd = Make(10019, 5);
            pd.hp = 1;
            // At level 5 this species needs 85 exp to level up.
            Assert.Equal(85, pd.GetExpNeed());
            pd.ApplyExpUp(84);
            Assert.Equal(5, pd.lv);
            Assert.Equal(84, pd.GetExp());
            // 84 of 85 does not level up, and health is not restored.
            Assert.Equal(1, pd.hp);
            // 1 finishes level 5, 118 is spent on level 6, and 20 is left over at level 7.
            pd.ApplyExpUp(1 + 118 + 20);
            Assert.Equal(7, pd.lv);
            Assert.Equal(20, pd.GetExp());
            // Levelling up restores health to the new maximum.
            Assert.Equal(pd.GetAbility().health, pd.hp);

            pd.lv = 100;
            pd.exp = 0;
            // At level 100 exp is not kept and the level does not rise.
            pd.ApplyExpUp(100000);
            Assert.Equal(100, pd.lv);
            Assert.Equal(0, pd.GetExp());
        }

        [Fact]
        public void SkillsAreLearnedByLevelOnceAndSwapped()
        {
            PokemonData pd = Make(10019, 4);
            // At level 4 the creature has equipped 1006 and 1002, in that order.
            Assert.Equal(new[] { 1006, 1002 }, pd.skillEquiped.Select(s => s.hashId));
            pd.lv = 5;
            Assert.Equal(1014, pd.TryLearnNewSkill().Single().hashId);
            // A skill already learned is not learned again at the same level.
            Assert.Empty(pd.TryLearnNewSkill());
            pd.lv = 30;
            // Going from 5 to 30 learns both skills unlocked on the way, in order.
            Assert.Equal(new[] { 1055, 1065 }, pd.TryLearnNewSkill().Select(s => s.hashId));
            Assert.Equal(PokemonData.MaxSkillEquiped, pd.skillEquiped.Count);
            // With the equipped slots full, the extra skill goes to skillLearned with 15 uses.
            Assert.Equal(1065, pd.skillLearned.Single().hashId);
            Assert.Equal(15, pd.skillLearned[0].times);

            pd.SwapSkill(1002, 1065);
            // The swap puts 1065 in the slot 1002 held and moves 1002 to the learned list.
            Assert.Equal(new[] { 1006, 1065, 1014, 1055 }, pd.skillEquiped.Select(s => s.hashId));
            Assert.Equal(1002, pd.skillLearned.Single().hashId);
            pd.SwapSkill(1006, 1269);
            // Swapping in a skill the creature has not learned leaves the slot unchanged.
            Assert.Equal(1006, pd.skillEquiped[0].hashId);
        }

        [Fact]
        public void RandomPokemonIsNewAtItsLevelWithFullHealth()
        {
            PokemonData pd = Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(10070).RandomPokemon(60);
            Assert.Equal(10070, pd.hashId);
            Assert.Equal(60, pd.lv);
            Assert.Equal(4, pd.skillEquiped.Count);
            Assert.InRange(pd.individual.speed, 0, PokemonData.MaxIndividual);
            // A random creature starts with full health and PP, and its health equals the computed
            // maximum.
            Assert.True(pd.IsFullHpAndPP());
            Assert.Equal(pd.GetAbility().health, pd.hp);
        }

        [Fact]
        public void BattlePPIsKeptUntilHealed()
        {
            PokemonData pd = gd.GetPokemon(0);
            // Works on clones so that only SetSkillEquipedPP writes the lowered uses back.
            List<SkillData> used = pd.skillEquiped.Select(s => s.Clone()).ToList();
            used[0].times -= 3;
            pd.SetSkillEquipedPP(used);
            pd.hp -= 1;
            // Lowered PP stays on the creature after the battle until ResetAllHpAndPP.
            Assert.Equal(used[0].times, pd.skillEquiped[0].times);
            Assert.False(gd.IsFullHpAndPP());
            gd.ResetAllHpAndPP();
            Assert.True(gd.IsFullHpAndPP());
        }

        [Fact]
        public void TemperCardsRefuseTheSameTemperAndNoPokemon()
        {
            PokemonData pd = gd.GetPokemon(0);
            pd.temper = 1;
            // Card 3202 refuses a creature whose temper is already 1, and no creature at all is
            // refused without an error.
            Assert.False(((TemperCard)ItemMgr.Instance.GetItem(3202)).UseTemperCard(pd));
            Assert.False(((TemperCard)ItemMgr.Instance.GetItem(3201)).UseTemperCard(null));
        }

        [Fact]
        public void WildPokemonsComeFromTheAreaTable()
        {
            Pokemon.PokemonMgr pm = Pokemon.PokemonMgr.Instance;
            // Grass encounters are random, so 20 draws check that every one comes from the area's
            // table of 2001 and 2002.
            for (int i = 0; i < 20; i++)
                Assert.Contains(pm.GetPokemonAIInArea(GameAreaType.TEST_T1, false, FightCheckType.Grass), new[] { 2001, 2002 });
            Assert.Equal(2003, pm.GetPokemonAIInArea(GameAreaType.TEST_T1, false, FightCheckType.Cave));
            // The true flag picks a separate table, giving 2005 here instead of the grass table.
            Assert.Equal(2005, pm.GetPokemonAIInArea(GameAreaType.TEST_T1, true, FightCheckType.Grass));
            // An area with no table gives -1 and an encounter rate of 0.
            Assert.Equal(-1, pm.GetPokemonAIInArea(GameAreaType.YS_T1, false, FightCheckType.Grass));
            Assert.Equal(0.1f, pm.GetOddsInArea(GameAreaType.TEST_T1));
            Assert.Equal(5f, pm.GetOddsInArea(GameAreaType.TEST_T1, true));
            Assert.Equal(0f, pm.GetOddsInArea(GameAreaType.YS_T1));
            Assert.True(pm.IsCurrentWeek(GameAreaType.TEST_T1, 6));
            Assert.False(pm.IsCurrentWeek(GameAreaType.TEST_T1, 3));
            PokemonAISettings ai = pm.GetPokemonAISettings(2001);
            Assert.Equal(10020, ai.pokemonId);
            // Each equipped skill of an AI setting has a place in its skill order.
            Assert.Equal(ai.GetSkillEquiped().Count, ai.GetSkillOrder().Count);
            foreach (int id in new[] { 3001, 3004, 3010, 3011, 3020 })
                Assert.NotNull(pm.GetPkmName(pm.GetPokemonAISettings(id).pokemonId));
        }

        [Fact]
        public void SuperEvolutionNeedsLevelAndItem()
        {
            PokemonData pd = Make(10072, 60);
            gd.CapturePokemon(pd);
            // A level-60 10072 without item 3116 cannot super evolve.
            Assert.Empty(SuperEvolutionDataManager.GetSuperEvolvablePkms());
            gd.UpdateItemAmount(3116, 1);
            Assert.Same(pd, SuperEvolutionDataManager.GetSuperEvolvablePkms().Single());
            pd.lv = 59;
            // Dropping to level 59 takes it out of the list again even while the item is held.
            Assert.Empty(SuperEvolutionDataManager.GetSuperEvolvablePkms());
        }
    }
}
