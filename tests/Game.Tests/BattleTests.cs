/*
 * Plays battles through the game's UI and checks the battle rules behind them. Most tests start
 * the game at a map spot through StartAt or StartInGrass, may change the save in a setup callback,
 * then either walk in grass until a wild battle begins or add two players to BattleMgr and call
 * StartBattle themselves. Each turn waits on WaitTurn and then clicks a node of the fight panel,
 * and the frame loop is advanced with Engine.RunUntil, whose result the tests assert. The rule
 * tests (damage, catch odds, drops) call the battle classes directly, and Hit reseeds Random so
 * that repeated calls draw the same numbers. Every test that starts the game ends with NoErrors.
 */
using System.Linq;
using Newbie;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Battles: each job through the fight panel's buttons, then the rules they rest on.</summary>
    public class BattleTests : GameTest
    {
        /// <summary>Starts the game in the town's grass, facing right (setUp changes the save further).</summary>
        void StartInGrass(System.Action<GameData> setUp = null)
        {
            // The setUp callback is passed on to StartAt unchanged, null included.
            StartAt(GameAreaType.TEST_T1, 140, 32, RoleDir.right, setUp);
        }

        /// <summary>Walks to and fro in the grass until a wild pokemon appears.</summary>
        void WalkInGrass()
        {
            // The loop is capped at 200 steps. Because i % 4 < 2 is true for i = 0 and 1 and false
            // for 2 and 3, the player steps right twice and then left twice, pacing over the same
            // few tiles instead of walking out of the grass.
            for (int i = 0; i < 200 && !Battling; i++)
            {
                // Runs frames until the player stands still with control allowed, so each click
                // starts a fresh step, or until a battle has begun.
                Engine.RunUntil(() => !player.moving && GameUIControl.Instance.allowControl || Battling, 300);
                // Checked again before clicking, because the wait may have ended on a battle
                // starting rather than on a finished step.
                if (Battling) break;
                Click(Panel_Control.Instance.transform.Find(i % 4 < 2 ? "btnRight" : "btnLeft").gameObject);
            }
            // If all 200 steps pass with no encounter, the test fails here instead of running on.
            Assert.True(Battling);
        }

        /// <summary>
        /// Searched again on each read, so this is null until the capture tip exists in the scene.
        /// </summary>
        static UICapturedTip Captured { get { return Object.FindObjectOfType<UICapturedTip>(); } }

        [Fact]
        public void AWildBattleWonByAttackingGivesExpAndDrops()
        {
            StartInGrass(g =>
            {
                // The reset comes after the level change, so it acts on the level-30 pokemon.
                g.GetPokemon(0).lv = 30;
                g.GetPokemon(0).ResetHpAndPP();
            });
            // The same PokemonData object is read again after the battle to check its exp. Gold is
            // taken now so that the gain can be compared later.
            PokemonData pd = gd.GetPokemon(0);
            int gold = gd.GetGold();
            WalkInGrass();
            // Uses skill node 0 on every turn until WaitTurn returns false, which this test takes
            // as the end of the fight; the win panel must then be showing.
            while (WaitTurn())
            {
                Click(Fighting.skillNodes[0]);
            }
            Assert.True(Fighting.winPanel.activeSelf);
            Click(Fighting.winBtn);
            // Here the win is expected to teach the pokemon a skill, so the new-skill panel must
            // appear, with "learned" in its label, before the battle closes.
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<Panel_GetNewSkill>() != null, 100));
            Panel_GetNewSkill skills = Object.FindObjectOfType<Panel_GetNewSkill>();
            Assert.Contains("learned", skills.skillLab.text);
            Click(skills.okBtn);
            // The battle is expected to end only after the skill panel's OK. Exp, gold and player
            // control are checked after that.
            Assert.True(Engine.RunUntil(() => !Battling, 3000));
            Assert.True(pd.exp > 0);
            Assert.True(gd.GetGold() > gold);
            Assert.True(GameUIControl.Instance.allowControl);
            NoErrors();
        }

        [Fact]
        public void RunningAwayFromAWildBattleEndsItWithNoGain()
        {
            StartInGrass();
            PokemonData pd = gd.GetPokemon(0);
            int gold = gd.GetGold();
            WalkInGrass();
            // Walking into grass must produce the FieldMonster mode, and this test then uses that
            // mode's run-away button.
            Assert.Equal(BattleMode.FieldMonster, BattleMgr.Instance.mode);
            Assert.True(WaitTurn());
            Click(Fighting.selNodes[(int)FSelectType.Runaway]);
            Assert.True(Engine.RunUntil(() => !Battling && GameUIControl.Instance.allowControl, 3000));
            // Running away leaves the player in the area where the battle began, and isEscape
            // records the escape.
            Assert.Equal(GameAreaType.TEST_T1, TransferManager.Instance.currGameArea);
            Assert.True(BattleMgr.Instance.isEscape);
            // The setUp sets no exp, so 0 here means the run gave none; gold must also be
            // unchanged.
            Assert.Equal(0, pd.exp);
            Assert.Equal(gold, gd.GetGold());
            // The fight panel's Instance must be cleared once the battle is over.
            Assert.Null(Panel_Fighting.Instance);
            NoErrors();
        }

        [Fact]
        public void ACaughtWildPokemonJoinsTheParty()
        {
            // One of item 3142 is added. Clicking catchList[1] below must bring that count to 0,
            // so that catch entry is expected to spend this item.
            StartInGrass(g => g.UpdateItemAmount(3142, 1));
            WalkInGrass();
            Assert.True(WaitTurn());
            Click(Fighting.selNodes[(int)FSelectType.Catch]);
            Assert.True(Fighting.catchPanel.activeSelf);
            Click(Fighting.catchList[1]);
            Assert.True(Engine.RunUntil(() => Captured != null, 3000));
            Assert.Equal(Localization.Get("battle_captured_title"), Captured.titleLab.text);
            Click(Captured.closeBtn);
            Assert.True(Engine.RunUntil(() => !Battling, 3000));
            // The party must have two members afterwards: the starting one plus the one caught.
            Assert.Equal(2, gd.GetPokemons().Count);
            Assert.Equal(0, gd.GetItemAmount(3142));
            Assert.Equal(5, gd.GetItemAmount(3004));
            NoErrors();
        }

        [Fact]
        public void ALostBattleEndsWithTheLoserAndHealsNothing()
        {
            StartInGrass();
            PokemonData pd = gd.GetPokemon(0);
            BattleResult result = null;
            // Builds the battle by hand: the self player is added first, then an AI player with
            // the single pokemon 3004.
            BattleMgr.Instance.AddPlayer(BattlePlayer.GenerateSelfPlayer());
            BattleMgr.Instance.AddPlayer(BattlePlayer.GenerateAIPlayer(new System.Collections.Generic.List<int>() { 3004 }, false));
            // Story mode, with a callback that stores the BattleResult; the test waits for the
            // callback rather than for the panel.
            BattleMgr.Instance.StartBattle(BattleMode.Story, FightSceneType.Field, r => result = r);
            while (WaitTurn())
            {
                Click(Fighting.skillNodes[0]);
            }
            Assert.True(Engine.RunUntil(() => result != null, 3000));
            // leftWinner false means the left side lost, and the test reads that as the player's
            // loss.
            Assert.False(result.leftWinner);
            // The player's pokemon must still have 0 HP after the battle, so losing restores
            // nothing.
            Assert.Equal(0, pd.hp);
            Assert.False(Battling);
            NoErrors();
        }

        [Fact]
        public void AWildBattleLostBeforeAnyBornPointLeavesThePlayerFree()
        {
            // the grass of Maple Town's road; no born point reached yet
            StartAt(GameAreaType.TEST_T2, 105, 77, RoleDir.right, g => g.GetPokemon(0).hp = 1);
            // With HP set to 1 in setUp, the player's pokemon is expected to faint, so this wild
            // battle is lost.
            WalkInGrass();
            while (WaitTurn())
            {
                Click(Fighting.skillNodes[0]);
            }
            // After the loss, with no born point reached, the player must get control back and
            // stay in TEST_T2.
            Assert.True(Engine.RunUntil(() => !Battling && GameUIControl.Instance.allowControl, 3000));
            Assert.Equal(GameAreaType.TEST_T2, TransferManager.Instance.currGameArea);
            NoErrors();
        }

        [Fact]
        public void TheBattleTutorialWinsInTwoHits()
        {
            // the rival waits on Route 1 to battle in mission 2105
            StartAt(GameAreaType.TEST_F1_A1, 131, 52, RoleDir.right, g =>
            {
                // StoryAt and Story put mission 2105 and the NPCs k10004 and k10003 into the
                // states this rival scene needs before the game starts.
                StoryAt(g, 2105);
                Story(g, "k10004", GameAreaType.TEST_F1_A1, NPCBattleState.BattleAndSendMissionParam, 2105);
                Story(g, "k10003", GameAreaType.TEST_F1_A1);
            });
            PokemonData pd = gd.GetPokemon(0);
            // PressA starts the talk with the rival. Says is given the expected lines in order.
            PressA();
            Says("My pokemon and I will only get stronger!", "Ready?", "Both of you", "Here I come!");
            Assert.True(Engine.RunUntil(() => UIBattleTutorial.Instance != null && UIBattleTutorial.Instance.tips.activeSelf, 3000));
            // The rival is the only active fighter that is not on the left team; LINQ's Single
            // throws if there are zero or several matches.
            FightElvesControl rival = Object.FindObjectsOfType<FightElvesControl>().Single(c => c.isUse && !c.uipkmData.teamLeft);
            // The rival's HP bar is the FightElvesMsg whose name label shows the rival pokemon's
            // name.
            FightElvesMsg bar = Object.FindObjectsOfType<FightElvesMsg>().Single(m => m.nameLab.text == rival.uipkmData.pkmName);
            for (int hit = 0; hit < 2; hit++)
            {
                Assert.True(Engine.RunUntil(() => UIBattleTutorial.Instance != null && UIBattleTutorial.Instance.tips.activeSelf, 3000));
                // Before each of the two clicks, the tip must be showing and the input mask must
                // be off.
                Assert.False(UIBattleTutorial.Instance.inputMask.activeSelf);
                Click(Fighting.skillNodes[0]);
            }
            // the rival's pokemon leaves only once its HP bar has run down
            Assert.True(Engine.RunUntil(() => !rival.isUse, 3000));
            // The bar's value of 0 shows that it ran down fully before the pokemon left.
            Assert.Equal(0f, bar.hpBar.value);
            Assert.True(Engine.RunUntil(() => Fighting.winPanel.activeSelf, 3000));
            Click(Fighting.winBtn);
            Says("Not bad at all.", "Well fought", "My pokemon and I will only get stronger!");
            Idle();
            // After the closing lines and Idle, mission 2105 must be in the Awarded state.
            Assert.Equal(Mission.Awarded, MissionManager.Instance.GetMission(2105).state);
            // the rival's 10046 at level 2: 12 exp a level
            Assert.Equal(24, pd.exp);
            // The tutorial overlay must be gone once the mission is done.
            Assert.Null(UIBattleTutorial.Instance);
            NoErrors();
        }

        [Fact]
        public void TheCatchingTutorialWeakensThenCatches()
        {
            StartGame();
            bool done = false;
            // Plays the Capture tutorial directly, without walking into grass. Its callback sets
            // done, which the test waits on at the end.
            BattleTutorial.Instance.Play(BattleTutorial.Mode.Capture, () => done = true);
            UIBattleTutorial2 tUI = null;
            for (int hit = 0; hit < 2; hit++)
            {
                // Each hit waits until the tutorial UI exists, shows its tip and has its mask off.
                // tUI keeps the instance found for the later steps.
                Assert.True(Engine.RunUntil(() => (tUI = UIBattleTutorial2.Instance) != null && tUI.tips.activeSelf && !tUI.inputMask.activeSelf, 3000));
                Assert.Equal(Localization.Get("battle_tut2_tip0"), tUI.tipLab.text);
                Click(Fighting.skillNodes[0]);
            }
            // the wild one is left with 3 HP; the tip asks for a tap, then for the ball button, then a ball
            Assert.True(Engine.RunUntil(() => tUI.container.activeSelf, 3000));
            // StartsWith matches any maximum, so only the current HP of 3 is fixed.
            Assert.Contains(Object.FindObjectsOfType<FightElvesMsg>(), m => m.hpLab.text.StartsWith("3/"));
            Click(tUI.container);
            Click(Fighting.selNodes[(int)FSelectType.Catch]);
            Assert.True(Fighting.catchPanel.activeSelf);
            Click(Fighting.catchList[0]);
            Assert.True(Engine.RunUntil(() => Captured != null, 3000));
            Click(Captured.closeBtn);
            Assert.True(Engine.RunUntil(() => done, 3000));
            Assert.Null(Panel_Fighting.Instance);
            NoErrors();
        }

        [Fact]
        public void NamiCaveTrainersFightAgainAfterTheDailyResetByNetworkTime()
        {
            // the harbour town's way into the cave
            StartAt(GameAreaType.Gang_T2, 95, 34, RoleDir.up, g =>
            {
                // Clears the trainer k10099 to Normal with ignoreBlock set, the state that a
                // refresh on entry is expected to undo.
                g.event_k10098 = true;
                NPCLoadData ld = g.GetNPCLoadData("k10099", GameAreaType.TC_naimeidongxue_dating);
                ld.battleState = NPCBattleState.Normal;
                ld.ignoreBlock = true;
                // last refreshed yesterday: a reset time (08:00 or 18:00) has passed since
                g.nami_cd = System.DateTimeOffset.UtcNow.AddDays(-1).ToUnixTimeMilliseconds().ToString();
            }, MapAreaType.TM_Water);
            // Read from the save after the start, so the checks below see any changes the area
            // change makes to this NPCLoadData.
            NPCLoadData trainer = gd.GetNPCLoadData("k10099", GameAreaType.TC_naimeidongxue_dating);
            Press(RoleDir.up);
            At(GameAreaType.TC_naimeidongxue_dating, 96, 16);
            // Entering the cave after a reset time must set the trainer back to BattleAndGetAwards
            // and clear ignoreBlock.
            Assert.Equal(NPCBattleState.BattleAndGetAwards, trainer.battleState);
            Assert.False(trainer.ignoreBlock);
            long stamp = long.Parse(gd.nami_cd);
            // nami_cd must be a new stamp: Unix milliseconds from 0 to 60000 before now.
            Assert.InRange(System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - stamp, 0, 60000);

            // beaten again, and back before the next reset time: out and in again, no refresh
            trainer.battleState = NPCBattleState.Normal;
            // Up then down leaves the cave onto Gang_T2 (95, 35); down then up walks back in.
            Press(RoleDir.up);
            Press(RoleDir.down);
            At(GameAreaType.Gang_T2, 95, 35);
            Press(RoleDir.down);
            Press(RoleDir.up);
            At(GameAreaType.TC_naimeidongxue_dating, 96, 16);
            // Back in before any reset time: the state stays Normal, the stamp is unchanged, and
            // no confirmation box is open.
            Assert.Equal(NPCBattleState.Normal, trainer.battleState);
            Assert.Equal(stamp.ToString(), gd.nami_cd);
            Assert.False(UIConfirmationBox.Instance.opening);
            NoErrors();
        }

        [Fact]
        public void TheCelestialChallengeInspiresForDiamondsAndAWinSetsItsFlag()
        {
            // the wood altar beside the town's fruit field
            StartAt(GameAreaType.TEST_T1, 136, 26, RoleDir.right, g =>
            {
                // The pokemon 10070 at level 100 and 45 diamonds. Two inspires leave 5, so each
                // costs 20, and a third cannot be paid for.
                g.pokemons[0] = Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(10070).RandomPokemon(100);
                g.diamond = 45;
            });
            PressA();
            Panel_CelestialMonstersChallange cm = null;
            Assert.True(Engine.RunUntil(() => (cm = Panel_CelestialMonstersChallange.Instance) != null, 30));
            // Two more frames pass before the panel's children are used.
            Engine.Run(2);
            System.Func<string, GameObject> child = name => cm.transform.Find(name).gameObject;
            System.Action inspire = () =>
            {
                Click(child("inspireBtn"));
                // 0.2 s of frames run after each click, so the click's effect is in place before
                // the next check.
                Engine.RunSeconds(0.2f);
            };
            inspire();
            inspire();
            Assert.Equal(5, gd.GetDiamond());
            Assert.Equal("[b]5[/b]", child("haveDiamondLab").GetComponent<UILabel>().text);
            // Two inspires show 10%, which is 5% each.
            Assert.Equal("[b]10%[/b]", child("currentUpAttributeLab").GetComponent<UILabel>().text);
            // too few diamonds: the box offers the mall instead
            inspire();
            Assert.True(UIConfirmationBox.Instance.opening);
            Assert.Equal(Localization.Get("k8009"), UIConfirmationBox.Instance.labContent.text);
            // Cancelling the box leaves woodInspire at 2, so the refused third inspire did not
            // count.
            Click(UIConfirmationBox.Instance.btnCancel);
            Assert.Equal(2, gd.woodInspire);
            gd.diamond = 1000;
            // Nine more tries from 1000 diamonds. woodInspire reaches only 10 and 160 diamonds are
            // spent, so eight tries were paid at 20 each and the ninth was refused at the limit.
            // Reaching the limit also shows inspireMask.
            for (int i = 0; i < 9; i++)
            {
                inspire();
            }
            Assert.Equal(10, gd.woodInspire);
            Assert.Equal(840, gd.GetDiamond());
            Assert.True(child("inspireMask").activeSelf);

            // the party panel opens from it and comes back to it
            Click(child("pokeBackpackBtn"));
            // The party button hides the challenge panel. The menu's first row must start with the
            // pokemon's name and "Lv100", and returnBtn shows the panel again.
            UIPokemonMenu menu = UIPokemonMenu.Instance;
            Assert.False(cm.gameObject.activeSelf);
            Assert.StartsWith(gd.GetPokemon(0).GetDatabase().GetName() + " Lv100", menu.list.transform.GetChild(0).GetComponent<UILabel>().text);
            Click(menu.returnBtn);
            Assert.True(cm.gameObject.activeSelf);

            Click(child("beginChallange"));
            Assert.True(WaitTurn());
            // the party fights with its stats raised by half
            int health = Mathf.RoundToInt(gd.GetPokemon(0).GetAbility().health * 1.5f);
            // The HP label must read health/health after RoundToInt. For example, a health of 301
            // gives 451.5, which rounds to the even 452.
            Assert.Contains(Object.FindObjectsOfType<FightElvesMsg>(), m => m.hpLab.text == health + "/" + health);
            while (WaitTurn())
            {
                // Uses skill node 1 on every turn until the battle ends.
                Click(Fighting.skillNodes[1]);
            }
            Click(Fighting.winBtn);
            Assert.True(Engine.RunUntil(() => !Battling, 3000));
            // The win must set the wood flag, count one challenge, give 7 of item 3150 and leave
            // HP and PP full.
            Assert.True(gd.isChallangeWoodCelestialMonster);
            Assert.Equal(1, gd.challangeCelestialMonsterCount);
            Assert.Equal(7, gd.GetItemAmount(3150));
            Assert.True(gd.IsFullHpAndPP());
            NoErrors();
        }

        [Fact]
        public void AGodBattleGivesEachBossesItemOnce()
        {
            StartInGrass(g => g.pokemons[0] = Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(10070).RandomPokemon(100));
            // The challenge self player with a factor of 1 and "Wood", against the two bosses 3001
            // and 3005, in GodMonster mode.
            BattleMgr.Instance.AddPlayer(BattlePlayer.GenerateCelestialMonsterChallangeSelfPlayer(1f, "Wood"));
            BattleMgr.Instance.AddPlayer(BattlePlayer.GenerateCelestialMonsterPlayer(new System.Collections.Generic.List<int>() { 3001, 3005 }, false));
            BattleMgr.Instance.StartBattle(BattleMode.GodMonster, FightSceneType.Caves);
            while (WaitTurn())
            {
                Click(Fighting.skillNodes[1]);
            }
            Click(Fighting.winBtn);
            Assert.True(Engine.RunUntil(() => !Battling, 3000));
            // both fell to under a tenth of their health: seven of each one's item
            Assert.Equal((7, 7), (gd.GetItemAmount(3150), gd.GetItemAmount(3148)));
            NoErrors();
        }

        /// <summary>
        /// A battle pokemon made from the database entry id at level lv, placed on the left side
        /// when left is true.
        /// </summary>
        static BattlePkm Pkm(int id, int lv, bool left)
        {
            return BattlePkm.GeneratePokemon(Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(id).RandomPokemon(lv), left);
        }

        /// <summary>The skill's hit, each time with the same random draws (none critical).</summary>
        static SkillDmg Hit(BattlePkm user, BattlePkm target, int skillId)
        {
            // Reseeding with 3 before each hit makes every call draw the same numbers. A change in
            // damage between calls then comes only from the stats, stages or target changed in
            // between.
            Random.InitState(3);
            BattleAction a = new BattleAction() { skillId = skillId, target = target.GetLeftPairTarget() };
            a.CaculateSkill(user, target);
            // A skill that damages no target, such as a buff, gives null.
            if (a.dmgTargets.Count == 0)
            {
                return null;
            }
            // A critical hit would break these exact comparisons, so the seeded draw must not be
            // one.
            Assert.False(a.dmgTargets[0].skDmgs[0].critical);
            return a.dmgTargets[0].skDmgs[0];
        }

        [Fact]
        public void DamageComesFromTheSkillsTypeTheStatsTheAttributesAndTheStages()
        {
            BattlePkm fire = Pkm(10019, 20, true);
            BattlePkm wood = Pkm(10043, 20, false);
            BattlePkm water = Pkm(10046, 20, false);
            // physical (1006): attack against defence, special stats do nothing
            int tackle = Hit(fire, wood, 1006).damage;
            // Special attack is tripled next; the physical damage must not change.
            Assert.True(tackle > 0);
            fire.ability.specificAttack *= 3;
            Assert.Equal(tackle, Hit(fire, wood, 1006).damage);
            fire.ability.attack *= 2;
            int strong = Hit(fire, wood, 1006).damage;
            // Doubling attack gives at most double the damage and at least 4 below it. For
            // example, a tackle of 20 must now land between 36 and 40.
            Assert.InRange(strong, tackle * 2 - 4, tackle * 2);
            wood.ability.defence *= 2;
            // Doubling the defence as well gives back the first damage, so for this skill attack
            // and defence act as a ratio.
            Assert.Equal(tackle, Hit(fire, wood, 1006).damage);
            // an attack stage of +2 doubles the attack as well
            wood.ability.defence /= 2;
            // Both stats are restored first, so that only the +2 stage differs from the first hit.
            fire.ability.attack /= 2;
            fire.ranks.ATK = 2;
            Assert.Equal(strong, Hit(fire, wood, 1006).damage);
            // specific (1014, fire): special attack against special defence; fire burns wood, water puts it out
            SkillDmg onWood = Hit(fire, wood, 1014);
            SkillDmg onWater = Hit(fire, water, 1014);
            Assert.Equal(2f, onWood.typeScale);
            Assert.Equal(0.5f, onWater.typeScale);
            // With scales of 2 and 0.5 the gap would be 4 times if the two targets' stats were
            // equal. The test asks only for more than 2 times.
            Assert.True(onWood.damage > 2 * onWater.damage);
            wood.ability.specificDefence *= 4;
            Assert.True(Hit(fire, wood, 1014).damage < onWood.damage);
            // a buff skill (1002, Growl) hurts nothing; stages stop at 6
            Assert.Null(Hit(fire, wood, 1002));
            // Eight uses of Growl's target stages, starting from 0, must still leave ATK at -6.
            for (int i = 0; i < 8; i++)
            {
                wood.AddRanks(BattleDataMgr.Instance.GetSkillRanks(1002).target);
            }
            Assert.Equal(-6, wood.ranks.ATK);
            // each raised or lowered stage shows its icon
            wood.AddRanks(new ModifyRanks() { DEX = 1, CRI = -1 });
            // One icon for each stage that is not 0, named up or down by its sign, listed in ATK,
            // DEX, CRI order here.
            Assert.Equal(new[] { "atk_down", "dexterity_up", "critical_down" }, wood.ranks.GetIcons());
        }

        [Fact]
        public void CatchingNeedsAWildPokemonAndGetsLikelierAsItsHealthFalls()
        {
            BattleDataMgr bd = BattleDataMgr.Instance;
            // The cases shown: odds of 1/3 at (1, 1) double to 2/3 when the second argument halves
            // to 0.5, and reach 1 at 0. Doubling the first argument also doubles them, and 255 is
            // capped at 1.
            Assert.Equal(1f / 3f, bd.GetCatchOdds(1f, 1f), 3);
            Assert.Equal(2f / 3f, bd.GetCatchOdds(1f, 0.5f), 3);
            Assert.Equal(1f, bd.GetCatchOdds(1f, 0f), 3);
            Assert.Equal(2f / 3f, bd.GetCatchOdds(2f, 1f), 3);
            Assert.Equal(1f, bd.GetCatchOdds(255f, 1f), 3);

            // a trainer's pokemon cannot be caught: the catch button stays off
            StartInGrass();
            // An item is added so the catch could be paid for if it were allowed, and the count is
            // checked again at the end.
            gd.UpdateItemAmount(3142, 1);
            BattleMgr.Instance.AddPlayer(BattlePlayer.GenerateSelfPlayer());
            BattleMgr.Instance.AddPlayer(BattlePlayer.GenerateAIPlayer(new System.Collections.Generic.List<int>() { 2001 }, false));
            BattleMgr.Instance.StartBattle(BattleMode.Story, FightSceneType.Field);
            Assert.True(WaitTurn());
            // In a Story battle against the AI pokemon 2001, both the catch and run-away buttons
            // must be disabled.
            Assert.False(Fighting.selNodes[(int)FSelectType.Catch].GetComponent<UIButton>().isEnabled);
            Assert.False(Fighting.selNodes[(int)FSelectType.Runaway].GetComponent<UIButton>().isEnabled);
            Click(Fighting.selNodes[(int)FSelectType.Catch]);
            // Clicking the disabled catch node opens no panel and spends nothing.
            Assert.False(Fighting.catchPanel.activeSelf);
            Assert.Equal(1, gd.GetItemAmount(3142));
            NoErrors();
        }

        [Fact]
        public void DropsRollEachCountFromTheMinimumToTheMaximum()
        {
            GoldFall gold = new GoldFall(1f, 1, 2);
            ItemFall item = new ItemFall(100, 3004, 1, 2);
            System.Collections.Generic.List<ItemFall> weighted = new System.Collections.Generic.List<ItemFall>() { item };
            int[] counts = { 1, 2 };
            // No seed is set, so the test relies on 50 draws each. Distinct and sorted, they must
            // be exactly {1, 2}: both ends of the range occur and nothing outside it.
            Assert.Equal(counts, Enumerable.Range(0, 50).Select(i => gold.GetGold()).Distinct().OrderBy(n => n));
            Assert.Equal(counts, Enumerable.Range(0, 50).Select(i => item.GetItem()).Distinct().OrderBy(n => n));
            Assert.Equal(counts, Enumerable.Range(0, 50).Select(i => ItemFall.GetItem(weighted).curRandomValue).Distinct().OrderBy(n => n));
        }

        [Fact]
        public void HyperBeamMakesItsUserRestTheNextTurn()
        {
            StartInGrass();
            PokemonData pd = Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(10070).RandomPokemon(100);
            // Keeps only the equipped skill with hashId 1269, so skill node 0 is that skill.
            pd.skillEquiped.RemoveAll(sk => sk.hashId != 1269);
            gd.pokemons[0] = pd;
            BattleMgr.Instance.AddPlayer(BattlePlayer.GenerateSelfPlayer());
            BattleMgr.Instance.AddPlayer(BattlePlayer.GenerateAIPlayer(new System.Collections.Generic.List<int>() { 3004 }, false));
            BattleMgr.Instance.StartBattle(BattleMode.Story, FightSceneType.Field);
            Assert.True(WaitTurn());
            Click(Fighting.skillNodes[0]);
            Assert.True(WaitTurn());
            // turns reads 3, not 2, at the next choice: the resting turn passed without any input.
            Assert.Equal(3, BattleMgr.Instance.turns);
            NoErrors();
        }

        [Fact]
        public void ARecoverItemAndASwitchEachTakeTheTurn()
        {
            StartInGrass();
            PokemonData first = gd.GetPokemon(0);
            // With HP set to 5, the heal shows up: afterwards no health label may start with "5/".
            first.hp = 5;
            PokemonData second = Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(10030).RandomPokemon(30);
            gd.CapturePokemon(second);
            gd.UpdateItemAmount(3031, 1);
            BattleMgr.Instance.AddPlayer(BattlePlayer.GenerateSelfPlayer());
            BattleMgr.Instance.AddPlayer(BattlePlayer.GenerateAIPlayer(new System.Collections.Generic.List<int>() { 2004 }, false));
            BattleMgr.Instance.StartBattle(BattleMode.FieldMonster, FightSceneType.Field);
            Assert.True(WaitTurn());
            Click(Fighting.selNodes[(int)FSelectType.Recover]);
            Click(Fighting.recoverList[0]);
            Assert.True(WaitTurn());
            // Using the item takes the turn: turns is 2 and the single item 3031 is spent.
            Assert.Equal(2, BattleMgr.Instance.turns);
            Assert.Equal(0, gd.GetItemAmount(3031));
            Assert.DoesNotContain(Object.FindObjectsOfType<FightElvesMsg>(), m => m.hpLab.text.StartsWith("5/"));
            // With none of the item left, Recover is disabled.
            Assert.False(Fighting.selNodes[(int)FSelectType.Recover].GetComponent<UIButton>().isEnabled);
            Click(Fighting.selNodes[(int)FSelectType.Elves]);
            // elvesList[1] is the second party member, the 10030 added by CapturePokemon;
            // switching to it takes turn 3.
            Click(Fighting.elvesList[1]);
            Assert.True(WaitTurn());
            Assert.Equal(3, BattleMgr.Instance.turns);
            // The number of skill nodes shown must equal the new pokemon's equipped skill count.
            Assert.Equal(second.skillEquiped.Count, Fighting.skillNodes.Count(n => n.activeSelf));
            Assert.Contains(Object.FindObjectsOfType<FightElvesMsg>(), m => m.nameLab.text == second.GetDatabase().GetName());
            NoErrors();
        }
    }
}
