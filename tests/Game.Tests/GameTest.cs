using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts on an empty scene with a fresh save folder, a fixed random seed and the game's
    /// static registries empty, as a new run of the game has them; the helpers start the game as the
    /// start does and play it as a player does (clicks on buttons).
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        /// <summary>
        /// The folder is unique to each test instance, so no save leaks into another test.
        /// </summary>
        protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        protected PlayerControl player;

        /// <summary>Every request to the game's fixed time URL goes to the time stand-in.</summary>
        [ModuleInitializer]
        internal static void PointTimeUrlAtStandIn()
        {
            // This runs once when the assembly loads, before any test. Every HTTP request then
            // goes through TimeServer as its proxy.
            Environment.SetEnvironmentVariable("HTTP_PROXY", TimeServer.Start());
            // Loopback traffic skips the proxy, so requests to TimeServer itself are not routed
            // back through it.
            Environment.SetEnvironmentVariable("NO_PROXY", "127.0.0.1,localhost");
        }

        protected GameTest()
        {
            // This is set before Restart and the first save, so every save read or written lands
            // in this test's folder.
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", saveDir);
            Restart();
            // A fixed seed makes random rolls repeat from run to run.
            UnityEngine.Random.InitState(7);
            Debug.quiet = true;
        }

        /// <summary>
        /// Ends the running game: no scene, and the game's static registries (and the log's callback) empty, as a new run has them.
        /// </summary>
        protected static void Restart()
        {
            // The private fields below are found by name. If one is renamed, GetField returns null
            // and every test fails in its constructor.
            Engine.Reset();
            ((IDictionary)typeof(AreaEventMgr).GetField("dictionary", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            ((IList)typeof(EventManager).GetField("nodeList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            DoorPlateManager.currAreaStr = null;
            // This drops a log callback that an earlier game registered.
            Application.RegisterLogCallback(null);
        }

        public virtual void Dispose()
        {
            Engine.Reset();
            if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
        }

        protected GameData gd { get { return DataManager.I.currData; } }

        /// <summary>
        /// Starts the game as the start does (MainScene.Build) and runs until the player stands on the
        /// save's place; setUp first changes the save on disk (a new game when there is none).
        /// </summary>
        protected void StartGame(Action<GameData> setUp = null)
        {
            if (setUp != null)
            {
                // Init creates currData for setUp to change. The save written next is what
                // MainScene.Build loads.
                DataManager.I.Init();
                setUp(DataManager.I.currData);
                DataManager.I.TrySaveGameData(null);
            }
            MainScene.Build();
            player = PlayerControl.Instance;
            // The start fails if the player is not placed within 300 frames.
            Assert.True(Engine.RunUntil(() => player.ready, 300));
        }

        /// <summary>Starts the game with the save's player on the given tile; setUp then changes the save further.</summary>
        protected void StartAt(GameAreaType area, int x, int y, RoleDir dir, Action<GameData> setUp = null, MapAreaType map = MapAreaType.TM_TEST)
        {
            StartGame(g =>
            {
                g.mapType = map;
                g.areaType = area;
                g.x = x;
                g.y = y;
                g.direction = dir;
                // This runs after the position is set, so setUp may still change it.
                setUp?.Invoke(g);
            });
        }

        /// <summary>Saves, ends the game and starts it again from the save.</summary>
        protected void Reload()
        {
            // Only what is written here survives Restart, which drops the running game.
            DataManager.I.TrySaveGameData(null);
            Restart();
            StartGame();
        }

        protected void At(GameAreaType area, int x, int y)
        {
            Assert.Equal(area, TransferManager.Instance.currGameArea);
            Assert.Equal((x, y), (player.tX, player.tY));
        }

        protected static void Click(GameObject go)
        {
            go.SendMessage("OnClick");
            // One frame lets the click's handlers run before the caller looks.
            Engine.Run(1);
        }

        protected static void Click(Component c, string path)
        {
            Click(c.transform.Find(path).gameObject);
        }

        /// <summary>Unfolds the main menu (when folded) and clicks its button.</summary>
        protected static void MenuClick(GameObject button)
        {
            Panel_Main main = Panel_Main.Instance;
            // A folded menu is unfolded first and its animation awaited, so the button is clicked
            // where it rests.
            if (main.IsFolding())
            {
                Click(main.btnShow);
                Assert.True(Engine.RunUntil(() => !main.PlayingFoldingAnim(), 100));
            }
            Click(button);
        }

        /// <summary>Waits until the player may move again.</summary>
        protected void Idle()
        {
            // Moving, transferring and a UI lock all count as locked. 1200 frames is the limit.
            Assert.True(Engine.RunUntil(() => !player.moving && !player.bTransfer && GameUIControl.Instance.allowControl, 1200), "the player stays locked");
        }

        /// <summary>Clicks a direction of the D-pad, the given number of times, each when the player may move.</summary>
        protected void Press(RoleDir dir, int times = 1)
        {
            Panel_Control pad = Panel_Control.Instance;
            GameObject btn = dir == RoleDir.up ? pad.btnUp : dir == RoleDir.down ? pad.btnDown : dir == RoleDir.left ? pad.btnLeft : pad.btnRight;
            for (int i = 0; i < times; i++)
            {
                // Waiting before each click makes every click one step from a standstill.
                Idle();
                Click(btn);
            }
            // This last wait is not asserted. Callers that need the player free call Idle or Says
            // next.
            Engine.RunUntil(() => !player.moving && !player.bTransfer, 600);
        }

        protected void PressA()
        {
            Idle();
            Click(Panel_Control.Instance.btnA);
        }

        /// <summary>Waits for each dialog line in turn (a part of its text) and clicks it away.</summary>
        protected static void Says(params string[] lines)
        {
            foreach (string line in lines)
            {
                Assert.True(Engine.RunUntil(() => UIDialogMenu.Instance.panel.activeSelf, 1200), "no dialog: " + line);
                // This is a substring match, so a line may be given in part.
                Assert.Contains(line, UIDialogMenu.Instance.labContent.text);
                Click(UIDialogMenu.Instance.btnNext);
            }
        }

        protected static UIConfirmationBox Box { get { return UISingleton<UIConfirmationBox>.Instance; } }

        /// <summary>Waits for the yes/no box, checks its text (a key's, formatted with the args) and accepts it.</summary>
        protected static void Accept(string key, params object[] args)
        {
            Assert.True(Engine.RunUntil(() => Box.opening, 300));
            // The box text must match exactly, localized and formatted.
            Assert.Equal(string.Format(Localization.Get(key), args), Box.labContent.text);
            Click(Box.btnAccept);
        }

        /// <summary>The toast's text, or null when none shows.</summary>
        protected static string Tip()
        {
            UITips_panel tips = UnityEngine.Object.FindObjectOfType<UITips_panel>();
            return tips == null ? null : tips.lab_content.text;
        }

        protected static Panel_Fighting Fighting { get { return Panel_Fighting.Instance; } }

        protected static bool Battling { get { return BattleMgr.Instance.battling; } }

        /// <summary>Runs until the fight panel asks for the turn's choice (true), or the battle shows its end.</summary>
        protected static bool WaitTurn()
        {
            Engine.RunUntil(() => !Battling || Fighting != null && (Fighting.selectPanel.activeSelf || Fighting.winPanel.activeSelf)
                || UnityEngine.Object.FindObjectOfType<UICapturedTip>() != null, 5000);
            // This is false for the win panel, the capture tip, the battle's end or a timeout, and
            // that ends Fight's turn loop.
            return Battling && Fighting != null && Fighting.selectPanel.activeSelf;
        }

        /// <summary>Clicks the first skill each turn, then through the win and the new skills, until the battle is over.</summary>
        protected static void Fight()
        {
            Assert.True(Engine.RunUntil(() => Battling, 600));
            while (WaitTurn())
            {
                // The first skill is always the one used, so the party's level decides the
                // outcome.
                Click(Fighting.skillNodes[0]);
            }
            if (Fighting != null && Fighting.winPanel.activeSelf)
            {
                Click(Fighting.winBtn);
            }
            // At most 5 new-skill panels are clicked away, each awaited for up to 3000 frames. The
            // loop stops once the battle is over.
            for (int i = 0; i < 5 && Engine.RunUntil(() => !Battling || UnityEngine.Object.FindObjectOfType<Panel_GetNewSkill>() != null, 3000) && Battling; i++)
            {
                Click(UnityEngine.Object.FindObjectOfType<Panel_GetNewSkill>().okBtn);
            }
            Assert.False(Battling);
        }

        /// <summary>A save in the story: the main missions before this one done, this one and its chapter open.</summary>
        protected static void StoryAt(GameData g, int missionId)
        {
            MissionDataMgr table = Resources.Load<MissionDataMgr>("MissionDataMgr");
            foreach (MissionDataInDB chapter in table.database.Where(m => m.childs.Count > 0 && m.mainType == MainType.Main))
            {
                // A chapter's step counts its children below missionId. Children 2101 to 2105 with
                // missionId 2105 give step 4 and the state UnLocked.
                int done = chapter.childs.Count(c => c < missionId);
                bool open = chapter.childs.Contains(missionId);
                if (done > 0 || open)
                {
                    // A chapter holding missionId stays open. A chapter with only earlier children
                    // is Awarded.
                    g.missions.Add(new MissionData() { hashId = chapter.hashId, state = open ? Mission.UnLocked : Mission.Awarded, step = done });
                }
            }
            // Every id from 2101 up to missionId - 1 is added as Awarded with step 1.
            for (int id = 2101; id < missionId; id++)
            {
                g.missions.Add(new MissionData() { hashId = id, state = Mission.Awarded, step = 1 });
            }
            g.missions.Add(new MissionData() { hashId = missionId, state = Mission.UnLocked });
        }

        /// <summary>The story NPC's record: shown in the area, with its battle state and mission.</summary>
        protected static NPCLoadData Story(GameData g, string key, GameAreaType area, NPCBattleState battle = NPCBattleState.Normal, int missionId = 0)
        {
            NPCLoadData ld = g.GetTaskNPCLoadData(key);
            ld.areaType = area;
            ld.loadState = LoadState.LoadAndActive;
            ld.battleState = battle;
            ld.missionId = missionId;
            return ld;
        }

        protected static void NoErrors()
        {
            // The message lists every logged error, one per line.
            Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
        }
    }
}
