using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Story missions and side quests (issue 6), each started as the game starts it: a zone stepped on, an NPC talked to.</summary>
    public class MissionTests : GameTest
    {
        static int State(int missionId)
        {
            return MissionManager.Instance.GetMission(missionId).state;
        }

        [Fact]
        public void ChapterOneRunsInOrderFromANewGame()
        {
            StartGame();
            Assert.Equal(Mission.UnLocked, State(2101));
            Assert.Equal(Mission.Locked, State(2102));
            // out of the house, into the sister's house next door
            Press(RoleDir.down, 3);
            At(GameAreaType.TEST_T1, 134, 20);
            Press(RoleDir.left, 8);
            At(GameAreaType.TEST_T1_H4_L1, 105, 5);
            NPCBase sister = RoleManager.Instance.GetNPCByNameKey("k10001");
            Engine.Run(2);
            Assert.Equal("TaskSign_AcceptM", sister.transform.Cast<Transform>().Single(t => t.name.StartsWith("TaskSign_")).name);
            // her zone up the room: she comes over and talks, then again on the way out
            Press(RoleDir.up, 4);
            Says("Good morning! Did you sleep well?");
            Press(RoleDir.down, 2);
            Says("was looking for you");
            Idle();
            Assert.Equal(Mission.Awarded, State(2101));
            Assert.Equal(3300, gd.GetGold());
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
            Assert.Equal(GameAreaType.TEST_T1, gd.GetTaskNPCLoadData("k10004").areaType);
            // north through town: the farmer steps aside, the rival comes down, then the route
            Press(RoleDir.down);
            Press(RoleDir.up, 14);
            Assert.True(gd.GetNPCLoadData("k12113", GameAreaType.TEST_T1).ignoreBlock);
            Press(RoleDir.up);
            Says("The Assistant is waiting on Route 1. Let's go!");
            Idle();
            Assert.Equal(GameAreaType.TEST_F1_A1, gd.GetTaskNPCLoadData("k10003").areaType);
            Press(RoleDir.up, 9);
            Press(RoleDir.left, 4);
            Press(RoleDir.up, 2);
            Says("You came! The professor asked me to give you something.", "Talk to me when you are ready.");
            Assert.Equal(Mission.Awarded, State(2103));
            Assert.Equal(3, gd.GetItemAmount(3031));
            At(GameAreaType.TEST_F1_A1, 128, 49);
            // talking to the assistant starts the next one
            PressA();
            Says("Talk to me when you are ready.", "Take good care of your pokemon.", "Hey! Let our pokemons battle!", "Our first battle is coming!");
            Idle();
            Assert.Equal(Mission.Awarded, State(2104));
            Assert.Equal(100, gd.exp2);
            NPCLoadData rival = gd.GetTaskNPCLoadData("k10004");
            Assert.Equal((NPCBattleState.BattleAndSendMissionParam, 2105), (rival.battleState, rival.missionId));
            Mission chapter = MissionManager.Instance.GetMission(2171);
            Assert.Equal((Mission.UnLocked, 4), (chapter.state, chapter.GetData().step));
            // saved, and read back by a new start
            Reload();
            Assert.Equal(Mission.Awarded, State(2104));
            Assert.Equal(Mission.UnLocked, State(2105));
            Assert.Equal(2105, gd.GetTaskNPCLoadData("k10004").missionId);
            NoErrors();
        }

        /// <summary>The old man (armed by M_15_1) in his house, the player facing him with a Pidgee in the party.</summary>
        void StartAtTheOldMan()
        {
            StartAt(GameAreaType.TEST_T3_H10_L1, 60, 9, RoleDir.up, g =>
            {
                StoryAt(g, 2120);
                Story(g, "k10019", GameAreaType.TEST_T3_H10_L1, NPCBattleState.BattleAndSendMissionParam, 30001);
                g.CapturePokemon(Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(10020).RandomPokemon(3));
            });
        }

        [Fact]
        public void APokemonTradeTakesTheAskedPokemonOnlyAndGivesOneBack()
        {
            StartAtTheOldMan();
            NPCBase oldMan = RoleManager.Instance.GetNPCByNameKey("k10019");
            Engine.Run(2);
            Assert.NotNull(oldMan.transform.Find("TaskSign_AcceptS"));
            PressA();
            Says("Hello there, young one.", "Could you bring me a Pidgee?");
            Idle();
            Assert.Equal(Mission.PickUped, State(30001));
            Assert.Equal(Mission.PickUped, State(30000));
            Engine.Run(2);
            Assert.NotNull(oldMan.transform.Find("TaskSign_ContinueS"));
            PressA();
            Says("Hello there, young one.", "A Pidgee! May I have it?");
            Panel_Backpack_SelectPanel select = null;
            Assert.True(Engine.RunUntil(() => (select = Object.FindObjectOfType<Panel_Backpack_SelectPanel>()) != null, 100));
            Transform slots = select.transform.Cast<Transform>().First(t => t.Find("0") != null);
            // the starter is not the Pidgee: refused, the panel stays
            Click(slots.Find("0").gameObject);
            Click(select.transform.Find("btnConfirm").gameObject);
            Assert.Equal("That is not the pokemon asked for.", Tip());
            Assert.Equal(2, gd.GetPokemons().Count);
            Assert.Equal(Mission.Locked, State(30002));
            Click(slots.Find("1").gameObject);
            Click(select.transform.Find("btnConfirm").gameObject);
            Says("Thank you. Please take this pokemon.");
            UICapturedTip tip = null;
            Assert.True(Engine.RunUntil(() => (tip = Object.FindObjectOfType<UICapturedTip>()) != null, 300));
            Assert.Equal(Localization.Get("k_pkm_10070"), tip.nameLab.text);
            Click(tip.closeBtn);
            Assert.Equal(new[] { 10019, 10070 }, gd.GetPokemons().Select(p => p.hashId));
            Assert.Equal((Mission.Awarded, Mission.Awarded, Mission.Awarded), (State(30002), State(30003), State(30000)));
            Assert.Equal(3000 + 1000, gd.GetGold());
            Assert.Equal(10, gd.GetItemAmount(4003) + gd.GetDiamond());
            Assert.Equal(NPCBattleState.DoNotBattle, gd.GetTaskNPCLoadData("k10019").battleState);
            Assert.True(GameUIControl.Instance.allowControl);
            NoErrors();
        }

        [Fact]
        public void TheMissionLogListsTheOpenMissionsWithTargetsAndAwards()
        {
            StartAtTheOldMan();
            PressA();
            Says("Hello there, young one.", "Could you bring me a Pidgee?");
            Idle();
            Click(Panel_Information.Instance.btnMission);
            GameObject log = Object.FindObjectOfType<UIMissionMenu>().gameObject;
            Transform main = log.transform.Find("Scroll/Missions/Main/Table"), side = log.transform.Find("Scroll/Missions/Side/Table");
            UIMissionItem chapter = main.GetChild(0).GetComponent<UIMissionItem>();
            Assert.Equal((1, 2171), (main.childCount, chapter.missionId));
            Assert.Contains("Chapter 1: Dawn Town", chapter.transform.Find("labTitle").GetComponent<UILabel>().text);
            UILabel target = log.transform.Find("labTarget").GetComponent<UILabel>();
            Assert.Contains("Talk to Zoe.", target.text);
            Transform awards = log.transform.Find("Awards");
            Assert.Equal(("icon_Resource_zuanshi", "20"), (awards.GetChild(0).Find("spIcon").GetComponent<UISprite>().spriteName, awards.GetChild(0).Find("labAmount").GetComponent<UILabel>().text));
            UIMissionItem quest = side.GetChild(0).GetComponent<UIMissionItem>();
            Assert.Equal((1, 30000), (side.childCount, quest.missionId));
            Assert.Contains("(Accepted)", quest.transform.Find("labTitle").GetComponent<UILabel>().text);
            Click(quest.gameObject);
            Engine.Run(1);
            Assert.Contains("Bring the old man a Pidgee.", target.text);
            Assert.Contains("Old Man", log.transform.Find("labPickUpNPC").GetComponent<UILabel>().text);
            Assert.Equal("10", awards.Cast<Transform>().Last().Find("labAmount").GetComponent<UILabel>().text);
            NoErrors();
        }

        /// <summary>Chapter 5: Darkelu waits beyond the cave's zone; the party's first pokemon at the level given.</summary>
        void StartBeforeDarkelu(int level)
        {
            StartAt(GameAreaType.TEST_DX1_L1, 65, 30, RoleDir.up, g =>
            {
                StoryAt(g, 2155);
                Story(g, "k10007", GameAreaType.TEST_DX1_L1);
                g.mapActAreas.Add(new MapActNode() { mapArea = MapAreaType.TM_TEST, actionAreas = new System.Collections.Generic.List<GameAreaType>() { GameAreaType.TEST_T1 } });
                PokemonData pd = g.GetPokemon(0);
                pd.lv = level;
                pd.ResetHpAndPP();
            });
        }

        [Fact]
        public void AStoryBattleWonEndsTheMission()
        {
            StartBeforeDarkelu(30);
            Press(RoleDir.up);
            Says("You will not pass!");
            Fight();
            Assert.True(Engine.RunUntil(() => State(2155) == Mission.Awarded, 600));
            At(GameAreaType.TEST_DX1_L1, 65, 33);
            Assert.Equal(Mission.UnLocked, State(2156));
            NPCLoadData darkelu = gd.GetTaskNPCLoadData("k10007");
            Assert.Equal((LoadState.DoNotLoad, 2156), (darkelu.loadState, darkelu.missionId));
            Assert.False(RoleManager.Instance.GetNPCByNameKey("k10007").gameObject.activeSelf);
            Assert.True(gd.GetGold() >= 3000 + 2000);
            Assert.Equal(500, gd.exp2);
            NoErrors();
        }

        [Fact]
        public void AStoryBattleLostLeavesTheMissionWaiting()
        {
            StartBeforeDarkelu(2);
            gd.GetPokemon(0).hp = 1;
            Press(RoleDir.up);
            Says("You will not pass!");
            Fight();
            Says("I lost... I need to get stronger.");
            Assert.True(Engine.RunUntil(() => !MapManager.goingToBornPoint && GameUIControl.Instance.allowControl, 600));
            Assert.Equal(Mission.UnLocked, State(2155));
            Assert.Equal(LoadState.LoadAndActive, gd.GetTaskNPCLoadData("k10007").loadState);
            Assert.Equal(0, gd.exp2);
            NoErrors();
        }

        [Fact]
        public void ChapterTwoStartsOnYanshisZone()
        {
            StartAt(GameAreaType.YS_T1, 10, 8, RoleDir.down, g =>
            {
                StoryAt(g, 2131);
                Story(g, "k10040", GameAreaType.YS_T1);
                Story(g, "k10003", GameAreaType.YS_T1);
            }, MapAreaType.TM_Yanshi);
            Press(RoleDir.down);
            Says("Welcome to Yanshi City!");
            Assert.True(Engine.RunUntil(() => State(2131) == Mission.Awarded, 600));
            Idle();
            NPCBase teddy = RoleManager.Instance.GetNPCByNameKey("k10040");
            Assert.Equal((11, 8, RoleDir.down), (teddy.tX, teddy.tY, teddy.roleDir));
            Assert.Equal(2132, gd.GetTaskNPCLoadData("k10003").missionId);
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
            Assert.Equal((MapAreaType.TM_Yanshi, GameAreaType.YS_T4), (TransferManager.Instance.currMapArea, TransferManager.Instance.currGameArea));
            Assert.Equal((163, 91), (player.tX, player.tY));
            Assert.Equal(NPCBattleState.DoNotBattle, gd.GetTaskNPCLoadData("k16004").battleState);
            NPCLoadData assistant = gd.GetTaskNPCLoadData("k10003");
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
            NPCBase assistant = RoleManager.Instance.GetNPCByNameKey("k10003");
            Press(RoleDir.up);
            Says("Cline and Martha are in trouble.");
            Assert.True(Engine.RunUntil(() => State(2148) == Mission.Awarded, 600));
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
                Story(g, "k10038", GameAreaType.DX1_T1, NPCBattleState.BattleAndSendMissionParam, 30050);
            });
            PressA();
            Says("Have you seen my bag?", "Follow me!", "This way!", "Here it is! Thank you.");
            Idle();
            // walked right to x=79 and up, then on with her
            Assert.Equal((89, 119), (player.tX, player.tY));
            Assert.Equal((Mission.Awarded, Mission.Awarded, Mission.Awarded), (State(30050), State(30052), State(30049)));
            Assert.Equal(3, gd.GetItemAmount(3140));
            NPCLoadData treeMan = gd.GetTaskNPCLoadData("k10105");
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
                g.missions.Add(new MissionData() { hashId = 30500, state = Mission.UnLocked });
                Story(g, "k10060", GameAreaType.Gang_T2_H5_L1, NPCBattleState.BattleAndSendMissionParam, 30500);
                g.tsLayerData.maxLayer = 3;
            }, MapAreaType.TM_Water);
            PressA();
            Says("The tower awaits.", "Reach floor 5 of the tower.");
            Assert.Equal(Mission.PickUped, State(30500));
            PressA();
            Says("The tower awaits.", "Floor 5 is still ahead of you.");
            Assert.Equal(Mission.PickUped, State(30500));
            gd.tsLayerData.maxLayer = 5;
            PressA();
            Says("The tower awaits.", "You reached floor 5!");
            Idle();
            Assert.Equal(Mission.Awarded, State(30500));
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
                g.CapturePokemon(Pokemon.PokemonMgr.Instance.GetPokemonDataInDB(10040).RandomPokemon(7));
            }, MapAreaType.TM_Gedou);
            PokemonData growlit = gd.GetPokemon(1);
            Assert.False(Panel_Control.Instance.btnBicycle.activeSelf);
            PressA();
            Says("Bicycles! Fine bicycles!", "Bring me a level 8 Growlit");
            PressA();
            Says("Bicycles! Fine bicycles!", "No Growlit of level 8 yet?");
            Assert.Equal(Mission.PickUped, State(30105));
            growlit.lv = 8;
            PressA();
            Says("Bicycles! Fine bicycles!", "That is the one!");
            Panel_Backpack_SelectPanel select = null;
            Assert.True(Engine.RunUntil(() => (select = Object.FindObjectOfType<Panel_Backpack_SelectPanel>()) != null, 100));
            Click(select.transform.Cast<Transform>().First(t => t.Find("1") != null).Find("1").gameObject);
            Click(select.transform.Find("btnConfirm").gameObject);
            Says("Here is your bicycle!");
            Idle();
            Assert.DoesNotContain(growlit, gd.GetPokemons());
            Assert.Equal(Mission.Awarded, State(30104));
            Assert.True(Panel_Control.Instance.btnBicycle.activeSelf);
            NoErrors();
        }

        [Fact]
        public void TheHealTutorialWaitsForTheHealerThenGoesOn()
        {
            StartAt(GameAreaType.TEST_T2, 154, 25, RoleDir.right, g =>
            {
                StoryAt(g, 2111);
                Story(g, "k10003", GameAreaType.TEST_T2);
                g.GetPokemon(0).hp = 1;
            });
            Press(RoleDir.right);
            Says("Your pokemons look tired.", "Follow me.", "This machine heals pokemons. Try it.");
            Assert.True(Engine.RunUntil(() => UIAddHPTutorial.Instance != null, 100));
            Assert.Equal("Face the healing machine and press A.", UIAddHPTutorial.Instance.tipLab.text);
            Assert.False(gd.IsFullHpAndPP());
            PressA();
            Assert.True(gd.IsFullHpAndPP());
            Says("All better!", "Here is the road to the next town.", "Good luck out there.");
            Assert.True(Engine.RunUntil(() => State(2111) == Mission.Awarded, 900));
            Assert.Null(UIAddHPTutorial.Instance);
            Assert.False(AddHPTutorial.Instance.isOpen);
            NPCLoadData sister = gd.GetTaskNPCLoadData("k10001");
            Assert.Equal((NPCBattleState.BattleAndSendMissionParam, 2112), (sister.battleState, sister.missionId));
            Assert.Equal(LoadState.DoNotLoad, gd.GetTaskNPCLoadData("k10003").loadState);
            Idle();
            NoErrors();
        }

        [Fact]
        public void TheExpTutorialPlaysItsTipsAtDanils()
        {
            StartAt(GameAreaType.TEST_T3_H1_L1, 70, 9, RoleDir.up, g =>
            {
                StoryAt(g, 2115);
                NPCLoadData danil = g.GetTaskNPCLoadData("k10104");
                danil.areaType = GameAreaType.TEST_T3_H1_L1;
                danil.loadState = LoadState.LoadAndActive;
                danil.missionId = 2115;
            });
            PressA();
            Says("I am Danil. I teach trainers.", "Let me show you how to share exp.");
            UIAllotExpTutorial tutorial = null;
            Assert.True(Engine.RunUntil(() => (tutorial = Object.FindObjectOfType<UIAllotExpTutorial>()) != null, 300));
            foreach (string tip in new[] { "Exp from battles can be shared out.", "Open a pokemon and give it exp.", "Now you know how to share exp!" })
            {
                Assert.Equal(tip, tutorial.tipLab.text);
                Assert.Equal(Mission.UnLocked, State(2115));
                Click(tutorial.btnNext);
            }
            Assert.True(Engine.RunUntil(() => State(2115) == Mission.Awarded, 300));
            Assert.Null(Object.FindObjectOfType<UIAllotExpTutorial>());
            Assert.Equal(GameAreaType.TEST_T3, gd.GetTaskNPCLoadData("k12112").areaType);
            Idle();
            NoErrors();
        }
    }
}
