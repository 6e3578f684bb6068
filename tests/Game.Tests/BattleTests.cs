using System.Linq;
using Newbie;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Battles (issue 7): each job through the fight panel's buttons, then the rules they rest on.</summary>
    public class BattleTests : GameTest
    {
        GameData gd;
        PlayerControl player;

        /// <summary>The main scene with the managers battles use, the save placed on the start map's grass.</summary>
        void Start(GameAreaType area = GameAreaType.TEST_T1, int x = 140, int y = 32)
        {
            DataManager.I.Init();
            gd = DataManager.I.currData;
            gd.mapType = MapAreaType.TM_TEST;
            gd.areaType = area;
            gd.x = x;
            gd.y = y;
            gd.direction = RoleDir.right;
            MainScene.BuildCamera();
            MapManager map = MainScene.BuildWorld();
            new GameObject("AudioManager").AddComponent<AudioManager>().Init();
            new GameObject("TextureMgr").AddComponent<TextureMgr>();
            ItemMgr.Instance.Init();
            BattleDataMgr.Instance.Init();
            BornPointMgr.Instance.Init();
            AreaItemManager.Instance.Init();
            DoorPlateManager.Instance.Init();
            map.SetAreaChangeCB(AreaEventMgr.OnChange);
            MainScene.BuildUIRoot();
            player = MainScene.BuildPlayer();
            Assert.True(Engine.RunUntil(() => player.ready, 100));
        }

        static Panel_Fighting Panel { get { return Panel_Fighting.Instance; } }

        static bool Battling { get { return BattleMgr.Instance.battling; } }

        static void Click(GameObject go)
        {
            go.SendMessage("OnClick");
            Engine.Run(1);
        }

        /// <summary>Walks to and fro in the grass until a wild pokemon appears.</summary>
        void WalkInGrass()
        {
            for (int i = 0; i < 200 && !Battling; i++)
            {
                Engine.RunUntil(() => !player.moving && GameUIControl.Instance.allowControl || Battling, 300);
                if (Battling) break;
                Click(Panel_Control.Instance.transform.Find(i % 4 < 2 ? "btnRight" : "btnLeft").gameObject);
            }
            Assert.True(Battling);
        }

        /// <summary>Runs until the panel asks for the turn's choice (true), or the battle shows its end.</summary>
        static bool WaitTurn()
        {
            Engine.RunUntil(() => !Battling || Panel != null && (Panel.selectPanel.activeSelf || Panel.winPanel.activeSelf) || Tip != null, 5000);
            return Battling && Panel != null && Panel.selectPanel.activeSelf;
        }

        static UICapturedTip Tip { get { return Object.FindObjectOfType<UICapturedTip>(); } }

        static void NoErrors()
        {
            Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
        }

        [Fact]
        public void AWildBattleWonByAttackingGivesExpAndDrops()
        {
            Start();
            PokemonData pd = gd.GetPokemon(0);
            pd.lv = 30;
            pd.ResetHpAndPP();
            int gold = gd.GetGold();
            WalkInGrass();
            while (WaitTurn())
            {
                Click(Panel.skillNodes[0]);
            }
            Assert.True(Panel.winPanel.activeSelf);
            Click(Panel.winBtn);
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<Panel_GetNewSkill>() != null, 100));
            Panel_GetNewSkill skills = Object.FindObjectOfType<Panel_GetNewSkill>();
            Assert.Contains("learned", skills.skillLab.text);
            Click(skills.okBtn);
            Assert.True(Engine.RunUntil(() => !Battling, 3000));
            Assert.True(pd.exp > 0);
            Assert.True(gd.GetGold() > gold);
            Assert.True(GameUIControl.Instance.allowControl);
            NoErrors();
        }

        [Fact]
        public void RunningAwayFromAWildBattleEndsItWithNoGain()
        {
            Start();
            PokemonData pd = gd.GetPokemon(0);
            int gold = gd.GetGold();
            WalkInGrass();
            Assert.True(WaitTurn());
            Click(Panel.selNodes[(int)FSelectType.Runaway]);
            Assert.True(Engine.RunUntil(() => !Battling, 3000));
            Assert.True(BattleMgr.Instance.isEscape);
            Assert.Equal(0, pd.exp);
            Assert.Equal(gold, gd.GetGold());
            Assert.Null(Panel_Fighting.Instance);
            NoErrors();
        }

        [Fact]
        public void ACaughtWildPokemonJoinsTheParty()
        {
            Start();
            gd.UpdateItemAmount(3142, 1);
            WalkInGrass();
            Assert.True(WaitTurn());
            Click(Panel.selNodes[(int)FSelectType.Catch]);
            Assert.True(Panel.catchPanel.activeSelf);
            Click(Panel.catchList[1]);
            Assert.True(Engine.RunUntil(() => Tip != null, 3000));
            Assert.Equal(Localization.Get("battle_captured_title"), Tip.titleLab.text);
            Click(Tip.closeBtn);
            Assert.True(Engine.RunUntil(() => !Battling, 3000));
            Assert.Equal(2, gd.GetPokemons().Count);
            Assert.Equal(0, gd.GetItemAmount(3142));
            Assert.Equal(5, gd.GetItemAmount(3004));
            NoErrors();
        }

        [Fact]
        public void ALostBattleEndsWithTheLoserAndHealsNothing()
        {
            Start();
            PokemonData pd = gd.GetPokemon(0);
            BattleResult result = null;
            BattleMgr.Instance.AddPlayer(BattlePlayer.GenerateSelfPlayer());
            BattleMgr.Instance.AddPlayer(BattlePlayer.GenerateAIPlayer(new System.Collections.Generic.List<int>() { 3004 }, false));
            BattleMgr.Instance.StartBattle(BattleMode.Story, FightSceneType.Field, r => result = r);
            while (WaitTurn())
            {
                Click(Panel.skillNodes[0]);
            }
            Assert.True(Engine.RunUntil(() => result != null, 3000));
            Assert.False(result.leftWinner);
            Assert.Equal(0, pd.hp);
            Assert.False(Battling);
            NoErrors();
        }

        [Fact]
        public void TheBattleTutorialWinsInTwoHits()
        {
            Start(GameAreaType.TEST_T1_H1_L2, 134, 12);
            PokemonData pd = gd.GetPokemon(0);
            bool done = false;
            BattleTutorial.Instance.Play(BattleTutorial.Mode.Normal, () => done = true);
            for (int hit = 0; hit < 2; hit++)
            {
                Assert.True(Engine.RunUntil(() => UIBattleTutorial.Instance != null && UIBattleTutorial.Instance.tips.activeSelf, 3000));
                Assert.True(UIBattleTutorial.Instance.IsInputEnabled);
                Click(Panel.skillNodes[0]);
            }
            Assert.True(Engine.RunUntil(() => Panel.winPanel.activeSelf, 3000));
            Click(Panel.winBtn);
            Assert.True(Engine.RunUntil(() => done, 3000));
            // the rival's 10046 at level 2: 12 exp a level
            Assert.Equal(24, pd.exp);
            Assert.Null(UIBattleTutorial.Instance);
            NoErrors();
        }

        [Fact]
        public void TheCatchingTutorialWeakensThenCatches()
        {
            Start(GameAreaType.TEST_T1_H1_L2, 134, 12);
            bool done = false;
            BattleTutorial.Instance.Play(BattleTutorial.Mode.Capture, () => done = true);
            UIBattleTutorial2 tUI = null;
            for (int hit = 0; hit < 2; hit++)
            {
                Assert.True(Engine.RunUntil(() => (tUI = UIBattleTutorial2.Instance) != null && tUI.tips.activeSelf && tUI.IsInputEnabled, 3000));
                Assert.Equal(Localization.Get("battle_tut2_tip0"), tUI.tipLab.text);
                Click(Panel.skillNodes[0]);
            }
            // the wild one is left with 3 HP; the tip asks for a tap, then for the ball button, then a ball
            Assert.True(Engine.RunUntil(() => tUI.container.activeSelf, 3000));
            Assert.Contains(Object.FindObjectsOfType<FightElvesMsg>(), m => m.hpLab.text.StartsWith("3/"));
            Click(tUI.container);
            Click(Panel.selNodes[(int)FSelectType.Catch]);
            Assert.True(Panel.catchPanel.activeSelf);
            Click(Panel.catchList[0]);
            Assert.True(Engine.RunUntil(() => Tip != null, 3000));
            Click(Tip.closeBtn);
            Assert.True(Engine.RunUntil(() => done, 3000));
            Assert.Null(Panel_Fighting.Instance);
            NoErrors();
        }

        static bool namiEvent;

        [Fact]
        public void NamiCaveTrainersFightAgainAfterTheDailyResetByNetworkTime()
        {
            Start();
            if (!namiEvent)
            {
                NamiCaveDailyBattle.Init();
                namiEvent = true;
            }
            gd.event_k10098 = true;
            NPCLoadData trainer = gd.GetNPCLoadData("k10099", GameAreaType.TC_naimeidongxue_dating);
            trainer.battleState = NPCBattleState.Normal;
            trainer.ignoreBlock = true;
            // last refreshed yesterday: a reset time (08:00 or 18:00) has passed since
            gd.nami_cd = System.DateTimeOffset.UtcNow.AddDays(-1).ToUnixTimeMilliseconds().ToString();
            bool done = false;
            AreaEventMgr.OnChange(GameAreaType.TEST_T1, GameAreaType.TC_naimeidongxue_dating, () => done = true);
            Assert.True(Engine.RunUntil(() => done, 600));
            Assert.Equal(NPCBattleState.BattleAndGetAwards, trainer.battleState);
            Assert.False(trainer.ignoreBlock);
            long stamp = long.Parse(gd.nami_cd);
            Assert.InRange(System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - stamp, 0, 60000);

            // beaten again, and back before the next reset time: no refresh
            trainer.battleState = NPCBattleState.Normal;
            done = false;
            AreaEventMgr.OnChange(GameAreaType.TEST_T1, GameAreaType.TC_naimeidongxue_dating, () => done = true);
            Assert.True(Engine.RunUntil(() => done, 600));
            Assert.Equal(NPCBattleState.Normal, trainer.battleState);
            Assert.Equal(stamp.ToString(), gd.nami_cd);
            Assert.False(UIConfirmationBox.Instance.opening);
            NoErrors();
        }
    }
}
