/*
 * Plays the game from its start through the GameTest input and wait helpers, and checks the new
 * game's state, a save kept across a restart, the tower's entry with its cooldown, the help notice
 * and two loads. Each test ends with NoErrors. OpenTowerMenu is the shared step that talks to the
 * town terminal and waits for the network time the tower menu needs before it can be used.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The start: a new game in the main scene, the save across starts, the tower's entry, the update notice, a load.</summary>
    public class StartTests : GameTest
    {
        [Fact]
        public void TheStartBeginsANewGameInTheStartArea()
        {
            StartGame();
            Assert.Equal(GameAreaType.TEST_T1_H1_L2, TransferManager.Instance.currGameArea);
            Assert.Equal((gd.x, gd.y), (player.tX, player.tY));
            string name = AreaItemManager.Instance.GetAreaName(GameAreaType.TEST_T1_H1_L2);
            // The area name label updates a few frames after the start, so it is waited for for up
            // to 100 frames.
            Assert.True(Engine.RunUntil(() => Panel_Information.Instance.labAreaName.text == name, 100), name + " / " + Panel_Information.Instance.labAreaName.text);
            // Starting a new game writes the save file right away.
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(saveDir, "GameData.sav")));
            // a new game: the starter pokemon with its skills, and gold
            Assert.True(gd.GetPokemon(0).hp > 0);
            Assert.NotEmpty(gd.GetPokemon(0).skillEquiped);
            Assert.True(gd.GetGold() > 0);
            Assert.Equal((MapAreaType.TM_TEST, GameAreaType.TEST_T1_H1_L2), (gd.mapType, gd.areaType));
            NoErrors();
        }

        [Fact]
        public void ASaveMadeInTheGameIsThereOnTheNextStart()
        {
            StartGame();
            Press(RoleDir.up, 2);
            int y = player.tY;
            // Menu entry 3 opens the save and load panel that the button paths below use.
            MenuClick(Panel_Main.Instance.verList[3]);
            Click(GameObject.Find("UI Root/Panel_SaveOrLoad/btnSave"));
            // The restart drops the running game, so the next start has to restore the position
            // from the save.
            Restart();
            StartGame();
            Assert.Equal((134, y), (player.tX, player.tY));
            NoErrors();
        }

        [Fact]
        public void TheTowerIsEnteredThenItsCooldownIsRefusedOrPaidWithGold()
        {
            // Starts facing up at the tower's terminal in the town.
            StartAt(GameAreaType.TEST_T1, 145, 26, RoleDir.up);
            UITimeSpace menu = OpenTowerMenu();
            Click(menu.GetComponentsInChildren<UITimeSpaceLvBtn>()[0].gameObject);
            Assert.True(Engine.RunUntil(() => TransferManager.Instance.currGameArea == GameAreaType.TS_Layer && GameUIControl.Instance.allowControl, 600));
            // Entering the first level puts the player on layer 1 and counts one entry.
            Assert.Equal((1, 1), (gd.tsLayerData.currLayer, gd.timeSpaceInCount));
            Assert.Equal(string.Format(Localization.Get("k5042"), 1), UITimeSpaceLayer.Instance.GetComponentInChildren<UILabel>(true).text);

            // Walks to the layer's exit and uses it to go back to town.
            Press(RoleDir.right, 2);
            Press(RoleDir.up, 7);
            PressA();
            Assert.True(Engine.RunUntil(() => TransferManager.Instance.currGameArea == GameAreaType.TEST_T1 && GameUIControl.Instance.allowControl, 600));

            menu = OpenTowerMenu();
            Click(menu.GetComponentsInChildren<UITimeSpaceLvBtn>()[0].gameObject);
            GameObject tip = menu.transform.Find("cdTip").gameObject;
            // A second entry right away hits the cooldown, and the tip offers to skip it for 200
            // gold.
            Assert.True(tip.activeSelf);
            Assert.Equal(string.Format(Localization.Get("k900023"), 200), menu.transform.Find("tipLabel").GetComponent<UILabel>().text);
            gd.gold = 150;
            Click(menu, "tipClick");
            Assert.Equal(GameAreaType.TEST_T1, TransferManager.Instance.currGameArea);
            // 150 gold is less than the 200 asked, so the click is refused and nothing is taken.
            Assert.Equal(150, gd.GetGold());
            gd.gold = 1000;
            Click(menu, "tipClick");
            Assert.True(Engine.RunUntil(() => TransferManager.Instance.currGameArea == GameAreaType.TS_Layer, 600));
            // With 1000 gold the skip is paid, leaving 800, and the entry count rises to 2.
            Assert.Equal((800, 2), (gd.GetGold(), gd.timeSpaceInCount));
            NoErrors();
        }

        /// <summary>Asks at the town's terminal and waits until the menu has read the network time.</summary>
        UITimeSpace OpenTowerMenu()
        {
            Idle();
            PressA();
            UITimeSpace menu = UITimeSpace.Instance;
            Assert.NotNull(menu);
            // The connecting indicator hides once the network time has been read; the wait fails
            // after 600 frames.
            Assert.True(Engine.RunUntil(() => !menu.transform.Find("connectOBJ").gameObject.activeSelf, 600), "no network time");
            return menu;
        }

        [Fact]
        public void TheUpdateNoticeOpensFromHelpAndItsTabsSwitch()
        {
            StartGame();
            // Zeroing stampTime lets the later wait prove that a new network time was read.
            PokemonAreaSettings.stampTime = 0;
            // Menu entry 1 opens the help panel that holds the update notice.
            MenuClick(Panel_Main.Instance.verList[1]);
            Transform notice = GameObject.Find("UI Root/pnl_help").transform;
            Click(notice, "tabs/tab2");
            Assert.False(notice.Find("pages/page1").gameObject.activeSelf);
            Assert.True(notice.Find("pages/page2").gameObject.activeSelf);
            Click(notice, "tabs/tab1");
            Assert.True(notice.Find("pages/page1").gameObject.activeSelf);
            // the reply comes on the HTTP client's own thread
            Assert.True(System.Threading.SpinWait.SpinUntil(() => PokemonAreaSettings.stampTime > 0, 10000), "the notice read no network time");
            Click(notice, "btnBack");
            // One frame lets the closed panel actually leave the scene before the lookup.
            Engine.Step();
            Assert.Null(GameObject.Find("UI Root/pnl_help"));
            NoErrors();
        }

        [Fact]
        public void ALoadPutsThePlayerBackOnTheSavesPlaceWithItsAreasNPCsAndObjects()
        {
            StartGame();
            Press(RoleDir.down, 3);
            MenuClick(Panel_Main.Instance.verList[3]);
            Click(GameObject.Find("UI Root/Panel_SaveOrLoad/btnSave"));
            Click(GameObject.Find("UI Root/Panel_SaveOrLoad/btnBack"));
            // btnShow brings the game view back so the player can be moved again.
            Click(Panel_Main.Instance.btnShow);
            // after the save, the sister's mission is played
            Press(RoleDir.left, 8);
            Press(RoleDir.up, 4);
            Says("Good morning!");
            Press(RoleDir.down, 2);
            Says("was looking for you");
            Idle();
            // The mission is awarded after the save, so the load has to undo it.
            Assert.Equal(Mission.Awarded, MissionManager.Instance.GetMission(2101).state);
            MenuClick(Panel_Main.Instance.verList[3]);
            Click(GameObject.Find("UI Root/Panel_SaveOrLoad/btnLoad"));
            Accept("ui_load_ask");
            Idle();
            // The load puts the player back on the tile saved three steps below the start.
            At(GameAreaType.TEST_T1, 134, 20);
            // The mission returns to the state it had in the save.
            Assert.Equal(Mission.UnLocked, MissionManager.Instance.GetMission(2101).state);
            Assert.NotNull(RoleManager.Instance.GetNPCByNameKey("k_world_guide"));
            // Four objects of this kind are rebuilt in the loaded area.
            Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<MutableObjControl>().Length);
            Assert.True(Panel_Money.Instance.root.activeSelf);
            NoErrors();
        }

        [Fact]
        public void ALoadLeavesOneFollower()
        {
            // The setup puts the game mid-story with k10004 already following, and its story NPC
            // not loaded on its own.
            StartAt(GameAreaType.TEST_F1_A1, 31, 63, RoleDir.up, g =>
            {
                StoryAt(g, 2107);
                Story(g, "k10004", GameAreaType.TEST_F1_A1).loadState = LoadState.DoNotLoad;
                g.henchmanData = new HenchmanLoadData() { key = "k10004", mapArea = MapAreaType.TM_TEST, gameArea = GameAreaType.TEST_F1_A1 };
            });
            MenuClick(Panel_Main.Instance.verList[3]);
            Click(GameObject.Find("UI Root/Panel_SaveOrLoad/btnLoad"));
            Accept("ui_load_ask");
            Idle();
            // After the load there is exactly one k10004 in the scene, and it is the player's
            // follower.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<NPCBase>(), n => n.nameKey == "k10004");
            Assert.Equal("k10004", player.henchman.nameKey);
            NoErrors();
        }
    }
}
