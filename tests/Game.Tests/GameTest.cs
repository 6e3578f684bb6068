using System;
using System.Collections;
using System.IO;
using System.Reflection;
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
        protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        protected PlayerControl player;

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", saveDir);
            Restart();
            UnityEngine.Random.InitState(7);
            Debug.quiet = true;
        }

        /// <summary>
        /// Ends the running game: no scene, and the game's static registries empty, as a new run has them.
        /// </summary>
        protected static void Restart()
        {
            Engine.Reset();
            ((IDictionary)typeof(AreaEventMgr).GetField("dictionary", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            ((IList)typeof(EventManager).GetField("nodeList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            DoorPlateManager.currAreaStr = null;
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
                DataManager.I.Init();
                setUp(DataManager.I.currData);
                DataManager.I.TrySaveGameData(null);
            }
            MainScene.Build();
            player = PlayerControl.Instance;
            Assert.True(Engine.RunUntil(() => player.ready, 300));
        }

        protected static void Click(GameObject go)
        {
            go.SendMessage("OnClick");
            Engine.Run(1);
        }

        /// <summary>Waits until the player may move again.</summary>
        protected void Idle()
        {
            Assert.True(Engine.RunUntil(() => !player.moving && !player.bTransfer && GameUIControl.Instance.allowControl, 1200), "the player stays locked");
        }

        /// <summary>Clicks a direction of the D-pad, the given number of times, each when the player may move.</summary>
        protected void Press(RoleDir dir, int times = 1)
        {
            Panel_Control pad = Panel_Control.Instance;
            GameObject btn = dir == RoleDir.up ? pad.btnUp : dir == RoleDir.down ? pad.btnDown : dir == RoleDir.left ? pad.btnLeft : pad.btnRight;
            for (int i = 0; i < times; i++)
            {
                Idle();
                Click(btn);
            }
            Engine.RunUntil(() => !player.moving && !player.bTransfer, 600);
        }

        protected static void PressA()
        {
            Click(Panel_Control.Instance.btnA);
        }

        /// <summary>Clicks through the dialog shown (waiting for it), to its end.</summary>
        protected static void ClickThroughDialog()
        {
            Assert.True(Engine.RunUntil(() => UIDialogMenu.Instance.IsOpen, 600), "no dialog shows");
            while (UIDialogMenu.Instance.IsOpen)
            {
                Click(UIDialogMenu.Instance.btnNext);
            }
        }

        protected static UIConfirmationBox Box { get { return UISingleton<UIConfirmationBox>.Instance; } }

        protected static void NoErrors()
        {
            Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
        }
    }
}
