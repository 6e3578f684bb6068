/*
 * Tests that drive story missions and side quests the way a player would. Each test writes a save
 * first, through StartAt, StoryAt and Story from the base class, and the game then starts from
 * that save. The test plays with D-pad presses, A presses, dialog clicks and the automatic Fight
 * loop. It then checks two things: the live mission states read from MissionManager, and the save
 * records reached through gd. Rewards and NPC moves are checked only after Idle or a RunUntil on
 * the mission state, because they land when the scene's chain ends rather than at the last click.
 * Several tests assert the exact NPC records and positions that a later test's setup writes by
 * hand, so those tests join up as one story.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Story missions and side quests, each started as the game starts it: a zone stepped on, an NPC talked to.</summary>
    public class MissionTests : GameTest
    {
        /// <summary>
        /// Reads the state from the running MissionManager rather than from the save, so it shows
        /// changes the scene has just made, even before any save.
        /// </summary>
        static int State(int missionId)
        {
            return MissionManager.Instance.GetMission(missionId).state;
        }

        [Fact]
        public void ChapterOneRunsInOrderFromANewGame()
        {
            // There is no setUp and the save folder is fresh, so nothing is written beforehand and
            // the game begins with a new game's state.
            StartGame();
            // In a new game only 2101 is open; 2102 stays Locked until 2101 is awarded, which is
            // checked further down.
            Assert.Equal(Mission.UnLocked, State(2101));
            Assert.Equal(Mission.Locked, State(2102));
            // out of the house, into the sister's house next door
            Press(RoleDir.down, 3);
            At(GameAreaType.TEST_T1, 134, 20);
            // The last of the eight presses left passes through the door into the sister's house,
            // landing at (105, 5).
            Press(RoleDir.left, 8);
            At(GameAreaType.TEST_T1_H4_L1, 105, 5);
            NPCBase sister = RoleManager.Instance.GetNPCByNameKey("k10001");
            // Two frames let the NPC's task sign be attached before its children are searched.
            Engine.Run(2);
            // Single throws unless exactly one child's name starts with "TaskSign_", so this also
            // checks that no second sign is shown.
            Assert.Equal("TaskSign_AcceptM", sister.transform.Cast<Transform>().Single(t => t.name.StartsWith("TaskSign_")).name);
            // her zone up the room: she comes over and talks, then again on the way out
            Press(RoleDir.up, 4);
            Says("Good morning! Did you sleep well?");
            Press(RoleDir.down, 2);
            // Says checks only that the text contains the given part, so a fragment of the line is
            // enough.
            Says("was looking for you");
            // The award is checked only once the player may move again, after the dialog chain has
            // ended.
            Idle();
            Assert.Equal(Mission.Awarded, State(2101));
            Assert.Equal(3300, gd.GetGold());
            // The rival's record is moved into the player's own room, which is where the next
            // dialog plays.
            Assert.Equal(GameAreaType.TEST_T1_H1_L2, gd.GetTaskNPCLoadData("k10004").areaType);
            Assert.Equal(Mission.UnLocked, State(2102));
            // home again: the rival waits in the room
            Press(RoleDir.down, 3);
            Press(RoleDir.right, 8);
            At(GameAreaType.TEST_T1_H1_L2, 134, 10);
            Says("There you are! Meet me north of town, slowpoke!");
            Idle();
            Assert.Equal(Mission.Awarded, State(2102));
            Assert.Equal(10, gd.GetItemAmount(3004));
            // The rival's record is moved back out to the town, where the player meets him further
            // north.
            Assert.Equal(GameAreaType.TEST_T1, gd.GetTaskNPCLoadData("k10004").areaType);
            // north through town: the farmer steps aside, the rival comes down, then the route
            Press(RoleDir.down);
            Press(RoleDir.up, 14);
            // The farmer's record is read by key and area from the save; its ignoreBlock flag must
            // already be set before the last step north.
            Assert.True(gd.GetNPCLoadData("k12113", GameAreaType.TEST_T1).ignoreBlock);
            Press(RoleDir.up);
            Says("The Assistant is waiting on Route 1. Let's go!");
            Idle();
            // The assistant's record now points at the route, which is where the player walks
            // next.
            Assert.Equal(GameAreaType.TEST_F1_A1, gd.GetTaskNPCLoadData("k10003").areaType);
            Press(RoleDir.up, 9);
            Press(RoleDir.left, 4);
            Press(RoleDir.up, 2);
            // Two lines in one Says means the second dialog must open right after the first is
            // clicked away. Mission 2103 is awarded on arrival, without any A press.
            Says("You came! The professor asked me to give you something.", "Talk to me when you are ready.");
            Assert.Equal(Mission.Awarded, State(2103));
            Assert.Equal(3, gd.GetItemAmount(3031));
            At(GameAreaType.TEST_F1_A1, 128, 49);
            // talking to the assistant starts the next one
            PressA();
            // One A press runs a chain that spans two missions; no Fight is called between the
            // lines.
            Says("Talk to me when you are ready.", "Take good care of your pokemon.", "Hey! Let our pokemons battle!", "My pokemon and I will only get stronger!");
            Idle();
            Assert.Equal(Mission.Awarded, State(2104));
            Assert.Equal(100, gd.exp2);
            NPCLoadData rival = gd.GetTaskNPCLoadData("k10004");
            // After 2104 the rival is armed with 2105, and the next talk to him starts that
            // mission.
            Assert.Equal((NPCBattleState.BattleAndSendMissionParam, 2105), (rival.battleState, rival.missionId));
            Mission chapter = MissionManager.Instance.GetMission(2171);
            // Chapter 2171 is still open, with step 4 after four of its missions (2101 to 2104)
            // are done.
            Assert.Equal((Mission.UnLocked, 4), (chapter.state, chapter.GetData().step));
            // saved, and read back by a new start
            Reload();
            Assert.Equal(Mission.Awarded, State(2104));
            Assert.Equal(Mission.UnLocked, State(2105));
            // The mission id carried on the rival's record survives the save round trip.
            Assert.Equal(2105, gd.GetTaskNPCLoadData("k10004").missionId);
            // Engine.errors collects errors for the whole run, so this covers every step above.
            NoErrors();
        }

        /// <summary>The old man (armed by M_15_1) in his house, the player facing him with a Pidgee in the party.</summary>
        void StartAtTheOldMan()
        {
            StartAt(GameAreaType.TEST_T3_H10_L1, 60, 9, RoleDir.up, g =>
            {
                // Every main mission from 2101 to 2119 is saved as Awarded, and 2120 is saved as
                // UnLocked, along with the matching chapter records.
                StoryAt(g, 2120);
                Story(g, "k10019", GameAreaType.TEST_T3_H10_L1, NPCBattleState.BattleAndSendMissionParam, 30001);
                // The captured pokemon, level 3, is part of the saved party, so the party reads
                // starter in slot 0 and this one in slot 1.
                g.CapturePokemon(Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(10020).RandomPokemon(3));
            });
        }

        [Fact]
        public void APokemonTradeTakesTheAskedPokemonOnlyAndGivesOneBack()
        {
            StartAtTheOldMan();
            // This capture goes into the live data after the start, not into the save, and it
            // takes slot 2 at level 4.
            gd.CapturePokemon(Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(10020).RandomPokemon(4));
            NPCBase oldMan = RoleManager.Instance.GetNPCByNameKey("k10019");
            Engine.Run(2);
            // Before pick-up the sign is AcceptS; after pick-up it turns into ContinueS, which is
            // checked further down.
            Assert.NotNull(oldMan.transform.Find("TaskSign_AcceptS"));
            PressA();
            Says("Hello there, young one.", "Could you bring me a Pidgee?");
            Idle();
            // One talk moves both 30001 and 30000 to PickUped.
            Assert.Equal(Mission.PickUped, State(30001));
            Assert.Equal(Mission.PickUped, State(30000));
            Engine.Run(2);
            Assert.NotNull(oldMan.transform.Find("TaskSign_ContinueS"));
            PressA();
            Says("Hello there, young one.", "A Pidgee! May I have it?");
            Panel_Backpack_SelectPanel select = null;
            // The assignment inside the lambda keeps the panel once it shows, since it may appear
            // some frames after the dialog.
            Assert.True(Engine.RunUntil(() => (select = Object.FindObjectOfType<Panel_Backpack_SelectPanel>()) != null, 100));
            // The slot container is the panel's first child that holds a child named "0"; slot
            // names are party indices.
            Transform slots = select.transform.Cast<Transform>().First(t => t.Find("0") != null);
            // the starter is not the Pidgee: refused, the panel stays
            Click(slots.Find("0").gameObject);
            Click(select.transform.Find("btnConfirm").gameObject);
            Assert.Equal("That is not the pokemon asked for.", Tip());
            // The refusal leaves the party at three and 30002 Locked: nothing is taken and nothing
            // moves on.
            Assert.Equal(3, gd.GetPokemons().Count);
            Assert.Equal(Mission.Locked, State(30002));
            // the second of the two Pidgees
            Click(slots.Find("2").gameObject);
            Click(select.transform.Find("btnConfirm").gameObject);
            Says("Thank you. Please take this pokemon.");
            UICapturedTip tip = null;
            // The captured tip shows the pokemon received; its name is compared with the localized
            // name of entry 10070.
            Assert.True(Engine.RunUntil(() => (tip = Object.FindObjectOfType<UICapturedTip>()) != null, 300));
            Assert.Equal(Localization.Get("k_pkm_10070"), tip.nameLab.text);
            Click(tip.closeBtn);
            // Slot 2 held the level 4 pokemon, so it is the one that goes; (10020, 3) stays, and
            // (10070, 1) is added at the end.
            Assert.Equal(new[] { (10019, 5), (10020, 3), (10070, 1) }, gd.GetPokemons().Select(p => (p.hashId, p.lv)));
            Assert.Equal((Mission.Awarded, Mission.Awarded, Mission.Awarded), (State(30002), State(30003), State(30000)));
            Assert.Equal(3000 + 1000, gd.GetGold());
            // The award is checked as a sum of item 4003 and diamonds, so either form of payment
            // passes.
            Assert.Equal(10, gd.GetItemAmount(4003) + gd.GetDiamond());
            Assert.Equal(NPCBattleState.DoNotBattle, gd.GetTaskNPCLoadData("k10019").battleState);
            // Control is checked without Idle, right after the tip is closed.
            Assert.True(GameUIControl.Instance.allowControl);
            NoErrors();
        }

        [Fact]
        public void BossGruffTakesThePokemonPickedOfTwoThatWillDo()
        {
            // No StoryAt here: the save keeps a new game's missions, and only the NPC is armed,
            // with 30005.
            StartAt(GameAreaType.TEST_T3_H3_L2, 50, 6, RoleDir.up, g =>
            {
                Story(g, "k12119", GameAreaType.TEST_T3_H3_L2, NPCBattleState.BattleAndSendMissionParam, 30005);
                // Slot 1 gets the level 5 pokemon and slot 2 the level 6 one, both from entry
                // 10021.
                g.CapturePokemon(Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(10021).RandomPokemon(5));
                g.CapturePokemon(Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(10021).RandomPokemon(6));
            });
            PressA();
            Says("Trade me a strong pokemon.", "Level 5 at least.");
            // The first A press only gives the request; the second one opens the selection panel.
            PressA();
            Says("That one will do!");
            Panel_Backpack_SelectPanel select = null;
            Assert.True(Engine.RunUntil(() => (select = Object.FindObjectOfType<Panel_Backpack_SelectPanel>()) != null, 100));
            // Slot "1" holds the level 5 pokemon, and that is the one given away.
            Click(select.transform.Cast<Transform>().First(t => t.Find("1") != null).Find("1").gameObject);
            Click(select.transform.Find("btnConfirm").gameObject);
            Says("A fair trade. Thank you.");
            Idle();
            // the level 5 one picked goes, the level 6 one stays
            Assert.Equal(new[] { (10019, 5), (10021, 6) }, gd.GetPokemons().Select(p => (p.hashId, p.lv)));
            Assert.Equal(Mission.Awarded, State(30006));
            NoErrors();
        }

        [Fact]
        public void TheMissionLogListsTheOpenMissionsWithTargetsAndAwards()
        {
            StartAtTheOldMan();
            PressA();
            Says("Hello there, young one.", "Could you bring me a Pidgee?");
            Idle();
            // The mission log is opened from the information panel's button.
            Click(Panel_Information.Instance.btnMission);
            GameObject log = Object.FindObjectOfType<UIMissionMenu>().gameObject;
            Transform main = log.transform.Find("Scroll/Missions/Main/Table"), side = log.transform.Find("Scroll/Missions/Side/Table");
            UIMissionItem chapter = main.GetChild(0).GetComponent<UIMissionItem>();
            // The main table shows a single row, chapter 2171, not its separate missions.
            Assert.Equal((1, 2171), (main.childCount, chapter.missionId));
            Assert.Contains("Chapter 1: Dawn Town", chapter.transform.Find("labTitle").GetComponent<UILabel>().text);
            UILabel target = log.transform.Find("labTarget").GetComponent<UILabel>();
            // Before any row is clicked, the target label shows the main line's target.
            Assert.Contains("Talk to Zoe.", target.text);
            Transform awards = log.transform.Find("Awards");
            // The first award entry must show the diamond sprite with an amount of "20".
            Assert.Equal(("icon_Resource_zuanshi", "20"), (awards.GetChild(0).Find("spIcon").GetComponent<UISprite>().spriteName, awards.GetChild(0).Find("labAmount").GetComponent<UILabel>().text));
            UIMissionItem quest = side.GetChild(0).GetComponent<UIMissionItem>();
            // The side table holds only 30000, marked "(Accepted)" because it was picked up.
            Assert.Equal((1, 30000), (side.childCount, quest.missionId));
            Assert.Contains("(Accepted)", quest.transform.Find("labTitle").GetComponent<UILabel>().text);
            Click(quest.gameObject);
            // One frame lets the click refill the target, the pick-up NPC and the awards for the
            // quest.
            Engine.Run(1);
            Assert.Contains("Bring the old man a Pidgee.", target.text);
            Assert.Contains("Old Man", log.transform.Find("labPickUpNPC").GetComponent<UILabel>().text);
            Assert.Equal("10", awards.Cast<Transform>().Last().Find("labAmount").GetComponent<UILabel>().text);

            // refreshed with the quest done, then open again: its row is back
            MissionManager.Instance.GetMission(30000).state = Mission.Awarded;
            // UpdateAllPanel rebuilds the tables from the live states. The state set on the
            // Mission object above skips all dialog.
            log.GetComponent<UIMissionMenu>().UpdateAllPanel();
            // A frame runs between the two rebuilds, so the Awarded rebuild takes effect before
            // the row comes back.
            Engine.Run(1);
            MissionManager.Instance.GetMission(30000).state = Mission.PickUped;
            log.GetComponent<UIMissionMenu>().UpdateAllPanel();
            // Exactly one row again: rebuilding neither duplicates nor loses the quest's row.
            Assert.Equal((1, 30000), (side.childCount, side.GetChild(0).GetComponent<UIMissionItem>().missionId));
            NoErrors();
        }

        /// <summary>Chapter 5: Darkelu waits beyond the cave's zone; the party's first pokemon at the level given.</summary>
        void StartBeforeDarkelu(int level)
        {
            // The player starts in the cave at (65, 30), facing up.
            StartAt(GameAreaType.TEST_DX1_L1, 65, 30, RoleDir.up, g =>
            {
                StoryAt(g, 2155);
                // Darkelu's record gets the default Normal battle state and mission id 0.
                Story(g, "k10007", GameAreaType.TEST_DX1_L1);
                g.mapActAreas.Add(new MapActNode() { mapArea = MapAreaType.TM_TEST, actionAreas = new System.Collections.Generic.List<GameAreaType>() { GameAreaType.TEST_T1 } });
                PokemonData pd = g.GetPokemon(0);
                pd.lv = level;
                // HP and PP are reset after the level is changed, so the pokemon starts the fight
                // full at that level.
                pd.ResetHpAndPP();
            });
        }

        [Fact]
        public void AStoryBattleWonEndsTheMission()
        {
            // Level 30 for the party's first pokemon, so the automatic fight wins.
            StartBeforeDarkelu(30);
            // One step up enters the zone that starts the scene.
            Press(RoleDir.up);
            Says("You will not pass!");
            Fight();
            // The award comes after the battle's end screens, so the test waits for it.
            Assert.True(Engine.RunUntil(() => State(2155) == Mission.Awarded, 600));
            // Up raises y (see Walk), so ending at y 33 puts the player further on than the single
            // press.
            At(GameAreaType.TEST_DX1_L1, 65, 33);
            Assert.Equal(Mission.UnLocked, State(2156));
            NPCLoadData darkelu = gd.GetTaskNPCLoadData("k10007");
            // Darkelu is no longer loaded, and its record now carries 2156.
            Assert.Equal((LoadState.DoNotLoad, 2156), (darkelu.loadState, darkelu.missionId));
            Assert.False(RoleManager.Instance.GetNPCByNameKey("k10007").gameObject.activeSelf);
            // The gold is checked as a lower bound, not an exact sum.
            Assert.True(gd.GetGold() >= 3000 + 2000);
            Assert.Equal(500, gd.exp2);
            NoErrors();
        }

        [Fact]
        public void AStoryBattleLostLeavesTheMissionWaiting()
        {
            // Level 2, plus HP 1 on the live data below, so the fight is lost.
            StartBeforeDarkelu(2);
            gd.GetPokemon(0).hp = 1;
            Press(RoleDir.up);
            Says("You will not pass!");
            // A lost battle shows no win panel, so Fight skips the win click and only waits for
            // the battle to end.
            Fight();
            Says("I lost... I need to get stronger.");
            // The loss sends the player to the born point, so the test waits until that trip ends
            // and control is back.
            Assert.True(Engine.RunUntil(() => !MapManager.goingToBornPoint && GameUIControl.Instance.allowControl, 600));
            Assert.Equal(Mission.UnLocked, State(2155));
            Assert.Equal(LoadState.LoadAndActive, gd.GetTaskNPCLoadData("k10007").loadState);
            // No exp2 comes from the lost battle.
            Assert.Equal(0, gd.exp2);
            NoErrors();
        }

        [Fact]
        public void ChapterTwoStartsOnYanshisZone()
        {
            // The map is passed last, since StartAt otherwise uses TM_TEST.
            StartAt(GameAreaType.YS_T1, 108, 61, RoleDir.down, g =>
            {
                StoryAt(g, 2131);
                Story(g, "k10040", GameAreaType.YS_T1);
                Story(g, "k10003", GameAreaType.YS_T1);
            }, MapAreaType.TM_Yanshi);
            // One step down enters the zone that starts 2131.
            Press(RoleDir.down);
            Says("Welcome to Yanshi City!");
            Assert.True(Engine.RunUntil(() => State(2131) == Mission.Awarded, 600));
            Idle();
            NPCBase teddy = RoleManager.Instance.GetNPCByNameKey("k10040");
            // Teddy is left one tile right of the player's start, at (109, 61), facing down.
            Assert.Equal((109, 61, RoleDir.down), (teddy.tX, teddy.tY, teddy.roleDir));
            Assert.Equal(2132, gd.GetTaskNPCLoadData("k10003").missionId);
            // Chapter 2172 is open with step 1, since one of its missions (2131) is done.
            Assert.Equal((Mission.UnLocked, 1), (State(2172), MissionManager.Instance.GetMission(2172).GetData().step));
            Assert.Equal(Mission.UnLocked, State(2132));
            NoErrors();
        }

        [Fact]
        public void ChapterThreesGymLeaderBattlesThenSendsThePlayerOn()
        {
            StartAt(GameAreaType.GD_T2_H7_L3, 20, 20, RoleDir.up, g =>
            {
                StoryAt(g, 2146);
                // The gym leader is armed with 2146, the same mission his battle ends.
                Story(g, "k16004", GameAreaType.GD_T2_H7_L3, NPCBattleState.BattleAndSendMissionParam, 2146);
                g.GetPokemon(0).lv = 30;
                g.GetPokemon(0).ResetHpAndPP();
            }, MapAreaType.TM_Gedou);
            PressA();
            Says("Welcome, challenger.", "Show me your fighting spirit!");
            Fight();
            Says("You win the third badge!");
            Assert.True(Engine.RunUntil(() => State(2146) == Mission.Awarded, 900));
            Idle();
            // After the win the player is sent to another map, at the spot where the chapter three
            // test also arrives.
            Assert.Equal((MapAreaType.TM_Yanshi, GameAreaType.YS_T4), (TransferManager.Instance.currMapArea, TransferManager.Instance.currGameArea));
            Assert.Equal((163, 91), (player.tX, player.tY));
            Assert.Equal(NPCBattleState.DoNotBattle, gd.GetTaskNPCLoadData("k16004").battleState);
            NPCLoadData assistant = gd.GetTaskNPCLoadData("k10003");
            // The assistant's record now points at the road with 2147.
            Assert.Equal((GameAreaType.Road2_T1, 2147), (assistant.areaType, assistant.missionId));
            NoErrors();
        }

        [Fact]
        public void ChapterFoursAssistantMeetsThePlayerInTheFireTown()
        {
            StartAt(GameAreaType.Huo_T1, 31, 29, RoleDir.up, g =>
            {
                StoryAt(g, 2148);
                Story(g, "k10003", GameAreaType.Huo_T1, NPCBattleState.Normal, 2148);
            }, MapAreaType.TM_Fire);
            // The NPC is taken before the press, because the scene deactivates it afterwards.
            NPCBase assistant = RoleManager.Instance.GetNPCByNameKey("k10003");
            Press(RoleDir.up);
            Says("Cline and Martha are in trouble.");
            Assert.True(Engine.RunUntil(() => State(2148) == Mission.Awarded, 600));
            // The scene object is inactive while its record points at Huo_T2 as LoadAndInactive.
            Assert.False(assistant.gameObject.activeSelf);
            NPCLoadData ld = gd.GetTaskNPCLoadData("k10003");
            Assert.Equal((GameAreaType.Huo_T2, LoadState.LoadAndInactive, 2149), (ld.areaType, ld.loadState, ld.missionId));
            Assert.Equal(GameAreaType.Huo_T2, gd.GetTaskNPCLoadData("k10007").areaType);
            Assert.Equal(LoadState.LoadAndActive, gd.GetTaskNPCLoadData("k10006").loadState);
            NoErrors();
        }

        [Fact]
        public void FollowingAmyRunsHerChainAndArmsTheTreeMan()
        {
            StartAt(GameAreaType.DX1_T1, 74, 104, RoleDir.up, g =>
            {
                StoryAt(g, 2129);
                // Amy is armed with 30050. One A press runs her whole chain, walk included.
                Story(g, "k10038", GameAreaType.DX1_T1, NPCBattleState.BattleAndSendMissionParam, 30050);
            });
            PressA();
            Says("Have you seen my bag?", "Follow me!", "This way!", "Here it is! Thank you.");
            Idle();
            // walked right to x=79 and up, then on with her
            Assert.Equal((89, 119), (player.tX, player.tY));
            // Three missions are awarded by that single chain: 30050, 30052 and 30049.
            Assert.Equal((Mission.Awarded, Mission.Awarded, Mission.Awarded), (State(30050), State(30052), State(30049)));
            Assert.Equal(3, gd.GetItemAmount(3140));
            NPCLoadData treeMan = gd.GetTaskNPCLoadData("k10105");
            // The tree man's record is moved to DX1_T2 and armed with 30055, which opens.
            Assert.Equal((GameAreaType.DX1_T2, NPCBattleState.BattleAndSendMissionParam, 30055), (treeMan.areaType, treeMan.battleState, treeMan.missionId));
            Assert.Equal(Mission.UnLocked, State(30055));
            NoErrors();
        }

        [Fact]
        public void TheTowerQuestWaitsForFloorFive()
        {
            StartAt(GameAreaType.Gang_T2_H5_L1, 40, 39, RoleDir.up, g =>
            {
                StoryAt(g, 2158);
                // 30500 is added by hand, because StoryAt adds only the main line from 2101 on.
                g.missions.Add(new MissionData() { hashId = 30500, state = Mission.UnLocked });
                Story(g, "k10060", GameAreaType.Gang_T2_H5_L1, NPCBattleState.BattleAndSendMissionParam, 30500);
                // A tower best of 3 is below the quest's target floor of 5.
                g.tsLayerData.maxLayer = 3;
            }, MapAreaType.TM_Water);
            PressA();
            Says("The tower awaits.", "Reach floor 5 of the tower.");
            Assert.Equal(Mission.PickUped, State(30500));
            PressA();
            Says("The tower awaits.", "Floor 5 is still ahead of you.");
            // Talking again while still below floor 5 leaves the quest PickUped.
            Assert.Equal(Mission.PickUped, State(30500));
            // The live data is raised to 5 without a reload, and the next talk reads it.
            gd.tsLayerData.maxLayer = 5;
            PressA();
            Says("The tower awaits.", "You reached floor 5!");
            Idle();
            Assert.Equal(Mission.Awarded, State(30500));
            // The diamonds are checked as an exact 30.
            Assert.Equal(30, gd.GetDiamond());
            Assert.Equal(NPCBattleState.DoNotBattle, gd.GetTaskNPCLoadData("k10060").battleState);
            NoErrors();
        }

        [Fact]
        public void TheBicycleTradeWantsItsLevelAndGivesTheBicycle()
        {
            StartAt(GameAreaType.GD_T2_H3_L1, 50, 49, RoleDir.up, g =>
            {
                StoryAt(g, 2145);
                Story(g, "k10042", GameAreaType.GD_T2_H3_L1, NPCBattleState.BattleAndSendMissionParam, 30105);
                // The level 7 pokemon from entry 10040 takes slot 1.
                g.CapturePokemon(Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(10040).RandomPokemon(7));
            }, MapAreaType.TM_Gedou);
            // The reference is kept, so removal can be checked by identity later.
            PokemonData carpfin = gd.GetPokemon(1);
            // The bicycle button is hidden before the reward.
            Assert.False(Panel_Control.Instance.btnBicycle.activeSelf);
            PressA();
            Says("Bicycles! Fine bicycles!", "Bring me a level 8 Carpfin");
            PressA();
            Says("Bicycles! Fine bicycles!", "No Carpfin of level 8 yet?");
            // At level 7 the talk gives only the reminder and opens no panel; the quest stays
            // PickUped.
            Assert.Equal(Mission.PickUped, State(30105));
            // Level 8 is set on the live object the seller's check reads, with no reload.
            carpfin.lv = 8;
            PressA();
            Says("Bicycles! Fine bicycles!", "That is the one!");
            Panel_Backpack_SelectPanel select = null;
            Assert.True(Engine.RunUntil(() => (select = Object.FindObjectOfType<Panel_Backpack_SelectPanel>()) != null, 100));
            // Slot "1" is the pokemon of level 8.
            Click(select.transform.Cast<Transform>().First(t => t.Find("1") != null).Find("1").gameObject);
            Click(select.transform.Find("btnConfirm").gameObject);
            Says("Here is your bicycle!");
            Idle();
            Assert.DoesNotContain(carpfin, gd.GetPokemons());
            Assert.Equal(Mission.Awarded, State(30104));
            Assert.True(Panel_Control.Instance.btnBicycle.activeSelf);
            NoErrors();
        }

        [Fact]
        public void TheHealTutorialWaitsForTheHealerThenGoesOn()
        {
            // The player starts at (154, 25), facing right toward the assistant's zone.
            StartAt(GameAreaType.TEST_T2, 154, 25, RoleDir.right, g =>
            {
                StoryAt(g, 2111);
                Story(g, "k10003", GameAreaType.TEST_T2);
                // HP 1 makes the party not full, which the tutorial depends on.
                g.GetPokemon(0).hp = 1;
            });
            Press(RoleDir.right);
            Says("Your pokemons look tired.", "Follow me.", "This machine heals pokemons. Try it.");
            // The tutorial's UI shows once the three lines are clicked away.
            Assert.True(Engine.RunUntil(() => UIAddHPTutorial.Instance != null, 100));
            Assert.Equal("Face the healing machine and press A.", UIAddHPTutorial.Instance.tipLab.text);
            Assert.False(gd.IsFullHpAndPP());
            // PressA calls Idle first, so control must be back while the tutorial shows.
            PressA();
            // The party is full right after the one frame that Click runs.
            Assert.True(gd.IsFullHpAndPP());
            Says("All better!", "Here is the road to the next town.", "Good luck out there.");
            Assert.True(Engine.RunUntil(() => State(2111) == Mission.Awarded, 900));
            Assert.Null(UIAddHPTutorial.Instance);
            // The tutorial's UI and its state are both closed.
            Assert.False(AddHPTutorial.Instance.isOpen);
            NPCLoadData sister = gd.GetTaskNPCLoadData("k10001");
            // The sister is armed with 2112 for the next step.
            Assert.Equal((NPCBattleState.BattleAndSendMissionParam, 2112), (sister.battleState, sister.missionId));
            Assert.Equal(LoadState.DoNotLoad, gd.GetTaskNPCLoadData("k10003").loadState);
            Idle();
            NoErrors();
        }

        [Fact]
        public void TheExpTutorialPlaysItsTipsAtDanils()
        {
            StartAt(GameAreaType.TEST_T3_H1_L1, 69, 10, RoleDir.right, g =>
            {
                StoryAt(g, 2115);
                // This sets the record by hand like Story does, but leaves its battle state as
                // saved.
                NPCLoadData danil = g.GetTaskNPCLoadData("k10104");
                danil.areaType = GameAreaType.TEST_T3_H1_L1;
                danil.loadState = LoadState.LoadAndActive;
                danil.missionId = 2115;
            });
            PressA();
            Says("I am Danil. I teach trainers.", "Let me show you how to share exp.");
            UIAllotExpTutorial tutorial = null;
            Assert.True(Engine.RunUntil(() => (tutorial = Object.FindObjectOfType<UIAllotExpTutorial>()) != null, 300));
            // Each tip must show while 2115 is still UnLocked; the mission ends only after the
            // last one.
            foreach (string tip in new[] { "Exp from battles can be shared out.", "Open a pokemon and give it exp.", "Now you know how to share exp!" })
            {
                Assert.Equal(tip, tutorial.tipLab.text);
                Assert.Equal(Mission.UnLocked, State(2115));
                Click(tutorial.btnNext);
            }
            Assert.True(Engine.RunUntil(() => State(2115) == Mission.Awarded, 300));
            Assert.Null(Object.FindObjectOfType<UIAllotExpTutorial>());
            // The record of k12112 is moved to TEST_T3 when the tutorial ends.
            Assert.Equal(GameAreaType.TEST_T3, gd.GetTaskNPCLoadData("k12112").areaType);
            Idle();
            NoErrors();
        }

        /// <summary>Walks along x, then along y.</summary>
        void Walk(int x, int y)
        {
            // Walks the x distance first, then the y distance, both measured from where the player
            // stands when called. For example, from (98, 84) to (100, 87) it presses right 2
            // times, then up 3 times.
            if (x != player.tX)
            {
                Press(x > player.tX ? RoleDir.right : RoleDir.left, Mathf.Abs(x - player.tX));
            }
            if (y != player.tY)
            {
                // A dialog midway keeps control locked, so Idle in Press fails with "the player
                // stays locked".
                Press(y > player.tY ? RoleDir.up : RoleDir.down, Mathf.Abs(y - player.tY));
            }
        }

        [Fact]
        public void ChapterTwoPlaysFromYanshiToTheTunnelGate()
        {
            // The start is on TEST_T1 at (135, 44), while all four story NPCs are placed in YS_T1.
            StartAt(GameAreaType.TEST_T1, 135, 44, RoleDir.up, g =>
            {
                StoryAt(g, 2131);
                foreach (string key in new[] { "k10040", "k10003", "k10007", "k10006" })
                {
                    Story(g, key, GameAreaType.YS_T1);
                }
                g.GetPokemon(0).lv = 15;
                g.GetPokemon(0).ResetHpAndPP();
            });
            // through the town's transfer onto Teddy's zone, then again for Darkelu and Martha
            Press(RoleDir.up, 2);
            Says("Welcome to Yanshi City!");
            Press(RoleDir.right);
            // The step right starts a four-line scene that ends in a battle.
            Says("Out of the way!", "Hmph.", "Stop them!", "You want a battle?");
            Fight();
            Says("They ran away!", "Talk to me when you are ready.");
            Press(RoleDir.right);
            PressA();
            // Several of these are fragments, matched by Contains.
            Says("Talk to me", "Those two are trouble.", "I know", "Be careful.", "I will keep watch.", "Let us go to the gym.");
            // the assistant waits before Cline's house, then the leader is met inside
            Walk(98, 84);
            Press(RoleDir.right);
            PressA();
            Says("Talk to me", "Come with me.");
            // Reaching (100, 87) starts the leader's scene, so Says follows the walk without an A
            // press.
            Walk(100, 87);
            Says("I am the gym leader.", "We came to challenge you.", "Meet me in the field.", "Good luck.");
            Walk(26, 11);
            Press(RoleDir.down, 4);
            // the gym is closed (side quest 30010) while its leader smashes the field's rock
            Walk(98, 89);
            Walk(112, 90);
            Says("The gym is closed today.");
            Idle();
            // The closed-gym talk awards side quest 30010 by itself.
            Assert.Equal(Mission.Awarded, State(30010));
            Press(RoleDir.down, 2);
            Walk(126, 95);
            Walk(126, 134);
            Walk(193, 134);
            Press(RoleDir.right);
            PressA();
            Says("Watch this rock.", "Smash!", "Now come to my gym.");
            Walk(126, 134);
            Walk(126, 89);
            Walk(112, 90);
            Press(RoleDir.up, 8);
            PressA();
            // Eight steps up lead into the gym, in front of its leader.
            Says("Show me your strength!");
            Fight();
            // the rival beyond the rock, Caesar on the road, Darkelu and Hetty in its house
            Press(RoleDir.down, 9);
            Press(RoleDir.down);
            Walk(126, 95);
            Walk(126, 134);
            Walk(194, 131);
            Walk(195, 120);
            Press(RoleDir.right);
            PressA();
            Says("I got stronger too!");
            Fight();
            Says("See you on the road!");
            Walk(179, 111);
            Press(RoleDir.left, 9);
            Says("I am Caesar. Follow me.");
            Walk(170, 115);
            Press(RoleDir.left, 5);
            Press(RoleDir.up, 2);
            Says("You again!");
            Fight();
            // 2140 is awarded after the battle, so the test waits before walking on.
            Assert.True(Engine.RunUntil(() => State(2140) == Mission.Awarded, 600));
            Walk(74, 20);
            Press(RoleDir.down, 5);
            Press(RoleDir.left, 10);
            Press(RoleDir.up);
            PressA();
            Says("I am Hetty. Battle me!");
            Fight();
            Says("Thank you for the help.");
            // back out: Caesar and Reim part, the champion, then the aide at the gate
            Walk(74, 40);
            Press(RoleDir.down, 8);
            Press(RoleDir.left, 6);
            Press(RoleDir.down, 2);
            Says("We must part here.", "Goodbye, friend.", "Take care.");
            Press(RoleDir.down, 7);
            Says("I am the league champion.");
            Press(RoleDir.down, 7);
            Press(RoleDir.left, 13);
            Press(RoleDir.right, 2);
            Says("The Fighting Town is ahead.");
            Idle();
            // The range covers 14 ids, 2131 to 2144, and each must be Awarded.
            Assert.All(Enumerable.Range(2131, 14), id => Assert.Equal(Mission.Awarded, State(id)));
            // Chapter 2172 is done, while chapter 2173 and mission 2145 are open.
            Assert.Equal((Mission.Awarded, Mission.UnLocked, Mission.UnLocked), (State(2172), State(2173), State(2145)));
            Assert.Equal(20, gd.GetDiamond());
            NPCLoadData guaduo = gd.GetTaskNPCLoadData("k16004"), seller = gd.GetTaskNPCLoadData("k10042");
            // Both records match the setups of the chapter three test and the bicycle trade test.
            Assert.Equal((GameAreaType.GD_T2_DX_L2, 2145), (guaduo.areaType, guaduo.missionId));
            Assert.Equal((GameAreaType.GD_T2_H3_L1, 30105), (seller.areaType, seller.missionId));
            NoErrors();
        }

        [Fact]
        public void ChapterThreePlaysFromTheTunnelGateIntoTheFireTown()
        {
            StartAt(GameAreaType.Road1_TD_H1_L1, 93, 15, RoleDir.right, g =>
            {
                StoryAt(g, 2145);
                // This writes the gym leader's record as the chapter two test leaves it.
                Story(g, "k16004", GameAreaType.GD_T2_DX_L2, NPCBattleState.BattleAndSendMissionParam, 2145);
                g.GetPokemon(0).lv = 15;
                g.GetPokemon(0).ResetHpAndPP();
            }, MapAreaType.TM_Yanshi);
            // the gate's transfer to the Fighting Town's underground, where Guaduo leaves for his gym
            Press(RoleDir.right, 12);
            // The transfer can outlast the 600 frames Press waits, so the test waits again.
            Assert.True(Engine.RunUntil(() => !player.bTransfer, 900));
            At(GameAreaType.GD_T2_DX_L2, 81, 20);
            Walk(91, 20);
            Press(RoleDir.right);
            PressA();
            Says("Who are you?", "Come to my gym!");
            Walk(104, 29);
            Press(RoleDir.up, 5);
            PressA();
            Says("Welcome, challenger.", "Show me your fighting spirit!");
            Fight();
            Says("You win the third badge!");
            // flown to Yanshi's harbour; the assistant on the road shows the way to the fire town
            Assert.True(Engine.RunUntil(() => State(2146) == Mission.Awarded, 900));
            // The same spot is asserted after the gym in the gym leader test.
            At(GameAreaType.YS_T4, 163, 91);
            Walk(177, 91);
            Press(RoleDir.right, 9);
            Says("The Fire Town is this way.");
            Idle();
            Assert.Equal((Mission.Awarded, Mission.Awarded, Mission.UnLocked), (State(2147), State(2173), State(2148)));
            Assert.Equal(30, gd.GetDiamond());
            NPCLoadData assistant = gd.GetTaskNPCLoadData("k10003");
            // The assistant in Huo_T1 with 2148 matches the setup of the chapter four tests.
            Assert.Equal((GameAreaType.Huo_T1, 2148), (assistant.areaType, assistant.missionId));
            Walk(199, 91);
            Press(RoleDir.right);
            Assert.True(Engine.RunUntil(() => !player.bTransfer, 900));
            Assert.Equal(MapAreaType.TM_Fire, MapManager.Instance.currMap.mapArea);
            // The road's transfer lands on TM_Fire at (30, 24).
            At(GameAreaType.Huo_T1, 30, 24);
            NoErrors();
        }

        [Fact]
        public void ChapterOneGoesOnFromRouteTwoToTheRunningShoes()
        {
            // 2106 done: the rival follows the player up Route 1 to Route 2, where Cline waits
            StartAt(GameAreaType.TEST_F1_A1, 31, 63, RoleDir.up, g =>
            {
                // 2107 is open here, and every main mission before it is awarded.
                StoryAt(g, 2107);
                Story(g, "k10008", GameAreaType.TEST_F2_A1);
                // The record is set through Story, then turned to DoNotLoad, because the rival
                // follows as the henchman instead.
                Story(g, "k10004", GameAreaType.TEST_F1_A1).loadState = LoadState.DoNotLoad;
                // The henchman's own record names the rival's key, map and area.
                g.henchmanData = new HenchmanLoadData() { key = "k10004", mapArea = MapAreaType.TM_TEST, gameArea = GameAreaType.TEST_F1_A1 };
                g.mapActAreas.Add(new MapActNode() { mapArea = MapAreaType.TM_TEST, actionAreas = new System.Collections.Generic.List<GameAreaType>() { GameAreaType.TEST_T1, GameAreaType.TEST_T1_H4_L1, GameAreaType.TEST_F1_A1 } });
            });
            Press(RoleDir.up, 7);
            // Seven steps up reach Cline's zone and start its four-line scene.
            Says("So you are the new trainers.", "The road ahead is dangerous.", "I have to go home now.", "Go back and rest first.");
            // sent to the sister's house, she speaks and is armed with the next mission at once
            Says("Be careful out there.");
            Idle();
            // The scene takes the player into the sister's house, at (107, 7).
            At(GameAreaType.TEST_T1_H4_L1, 107, 7);
            Assert.Equal((Mission.Awarded, Mission.UnLocked), (State(2107), State(2108)));
            // The henchman record is cleared, so the rival no longer follows.
            Assert.Null(gd.henchmanData);
            Press(RoleDir.right);
            PressA();
            Says("Be careful out there.", "Take these running shoes!");
            Idle();
            Assert.Equal(Mission.Awarded, State(2108));
            // The run button shows once 2108 is awarded.
            Assert.True(Panel_Control.Instance.btnRun.activeSelf);
            Assert.Equal((GameAreaType.TEST_T2, LoadState.LoadAndActive), (gd.GetTaskNPCLoadData("k10003").areaType, gd.GetTaskNPCLoadData("k10003").loadState));
            NoErrors();
        }

        [Fact]
        public void ChapterFourPlaysThroughTheFireTownItsCaveAndItsGym()
        {
            // what 2147 leaves: the player come in by the road's transfer, the assistant in the town
            StartAt(GameAreaType.Huo_T1, 30, 25, RoleDir.up, g =>
            {
                StoryAt(g, 2148);
                Story(g, "k10003", GameAreaType.Huo_T1, NPCBattleState.Normal, 2148);
                g.GetPokemon(0).lv = 20;
                g.GetPokemon(0).ResetHpAndPP();
            }, MapAreaType.TM_Fire);
            // Five steps up enter the assistant's zone.
            Press(RoleDir.up, 5);
            Says("Cline and Martha are in trouble.");
            // over the pass line into the town's north part, onto its zone
            Press(RoleDir.up, 14);
            // Six lines play before the fight starts.
            Says("Not you again!", "Leave us alone.", "Help!", "We are here!", "Battle then!", "Run!");
            Fight();
            Says("Thank you.");
            At(GameAreaType.Huo_T2, 25, 49);
            // The save's x and y already hold the new position, not only the live player.
            Assert.Equal((25, 49), (gd.x, gd.y));
            // the cave's door, up its levels to Hetty
            Press(RoleDir.right, 15);
            Press(RoleDir.up, 58);
            At(GameAreaType.Huo_T2_DX_L4, 155, 79);
            PressA();
            Says("You followed me here?");
            Fight();
            // Twelve steps down lead to the next talk inside the cave.
            Press(RoleDir.down, 12);
            PressA();
            Says("Let us rest in town.");
            // out of the cave: Yanhao at its door, then his gym
            Press(RoleDir.down, 40);
            Says("I am Yanhao.", "Come to my gym.");
            Press(RoleDir.right, 72);
            Press(RoleDir.up, 42);
            PressA();
            Says("Face my fire!");
            Fight();
            // Chapter 2174 is awarded after the gym fight.
            Assert.True(Engine.RunUntil(() => State(2174) == Mission.Awarded, 600));
            Assert.Equal(30, gd.GetDiamond());
            NPCLoadData cline = gd.GetTaskNPCLoadData("k10008");
            // Cline is armed with 2154, as the chapter five test's setup writes.
            Assert.Equal((GameAreaType.Huo_T2, LoadState.LoadAndActive, 2154), (cline.areaType, cline.loadState, cline.missionId));
            Assert.Equal(Mission.UnLocked, State(2154));
            // the side quest its leader arms
            PressA();
            Says("Come back later.");
            Idle();
            Assert.Equal(Mission.Awarded, State(30020));
            NoErrors();
        }

        [Fact]
        public void ChapterFivePlaysFromTheFireTownToTheHarboursGymAndTheStorysEnd()
        {
            // what 2153 leaves: the assistant and Cline below the fire gym's door
            StartAt(GameAreaType.Huo_T2, 112, 92, RoleDir.down, g =>
            {
                StoryAt(g, 2154);
                // usePositionSettings makes the assistant stand at (113, 87) instead of the area's
                // default.
                NPCLoadData assistant = Story(g, "k10003", GameAreaType.Huo_T2);
                assistant.usePositionSettings = true;
                assistant.x = 113;
                assistant.y = 87;
                Story(g, "k10008", GameAreaType.Huo_T2, NPCBattleState.Normal, 2154);
                g.GetPokemon(0).lv = 20;
                g.GetPokemon(0).ResetHpAndPP();
            }, MapAreaType.TM_Fire);
            // One step down starts an eight-line scene that ends on another map.
            Press(RoleDir.down);
            Says("Listen.", "What is it?", "Darkelu is near.", "We must hurry.", "Follow me.", "Wait!", "Quick!", "Let us go.");
            Idle();
            // The scene moves the player to TEST_F1_A1 at (13, 62).
            At(GameAreaType.TEST_F1_A1, 13, 62);
            // The scene also opens side quests 30005 and 30400.
            Assert.Equal((Mission.UnLocked, Mission.UnLocked), (State(30005), State(30400)));
            // Route 1 to the cave south of it: Darkelu, then its tunnel to the harbour
            Press(RoleDir.right, 50);
            Press(RoleDir.down, 31);
            Says("You will not pass!");
            Fight();
            Assert.True(Engine.RunUntil(() => State(2155) == Mission.Awarded, 600));
            Press(RoleDir.down, 11);
            Press(RoleDir.right, 2);
            Press(RoleDir.down);
            Press(RoleDir.up, 9);
            // Nine steps up through the tunnel start the arrival scene.
            Says("The harbour town!", "Finally.", "Look!", "Your rival.", "Hm.", "Go on.", "Good luck.", "Farewell.");
            Idle();
            // The map is TM_Water while the area is still TEST_DX1_L1.
            Assert.Equal(MapAreaType.TM_Water, TransferManager.Instance.currMapArea);
            At(GameAreaType.TEST_DX1_L1, 166, 18);
            // out of the tunnel into the harbour town: the rival at its zone
            Press(RoleDir.up, 14);
            Says("Battle me!");
            Fight();
            Says("You are strong.");
            Press(RoleDir.left, 10);
            Press(RoleDir.up, 20);
            Press(RoleDir.left, 6);
            Press(RoleDir.up);
            PressA();
            Says("I am Borg.", "Look over there.", "Follow me.", "The gym is here.");
            // the cave north of the town, then the gym
            Press(RoleDir.down, 11);
            Press(RoleDir.right, 6);
            Press(RoleDir.down, 2);
            Press(RoleDir.right, 10);
            Press(RoleDir.up, 27);
            PressA();
            Says("Welcome.", "Meet me in my gym.");
            Press(RoleDir.down, 28);
            Press(RoleDir.right, 10);
            Press(RoleDir.up, 7);
            PressA();
            Says("My final battle!");
            Fight();
            Assert.True(Engine.RunUntil(() => State(2175) == Mission.Awarded, 600));
            // Gold and diamonds are both exact after the last gym.
            Assert.Equal((3000 + 2000, 50), (gd.GetGold(), gd.GetDiamond()));
            // out of the gym: the story's end runs
            Press(RoleDir.down, 8);
            // Leaving the gym awards 2161.
            Assert.Equal(Mission.Awarded, State(2161));
            // No story is still running once the end plays.
            Assert.Null(Mission.storying);
            NoErrors();
        }
    }
}
