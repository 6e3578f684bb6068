/*
 * Walks the player through the test maps by pressing direction and A inputs. It checks the tile,
 * area and facing after each move, plus the NPCs, map objects, items and save data that doors,
 * transfers, key doors, stones, water, ledges and other map features change. Many tests start with
 * `StartAt` at a given tile and direction, with an optional setup delegate that edits the data
 * before loading. `Accept` confirms the dialog with the given text key, and `Engine` runs frames
 * until a transfer, push or callback has finished. On these maps y grows upward: from the start
 * tile, three presses up reach y 15 and two down reach y 10.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The world: each job from the start, by walking the player on the start map.</summary>
    public class WorldTests : GameTest
    {
        [Fact]
        public void WalkingStopsAtAWall()
        {
            StartGame();
            Press(RoleDir.up, 3);
            // The third press up ends at 134,15. A fourth is blocked by the wall, but the player
            // still turns to face up.
            At(GameAreaType.TEST_T1_H1_L2, 134, 15);
            Press(RoleDir.up);
            At(GameAreaType.TEST_T1_H1_L2, 134, 15);
            Assert.Equal(RoleDir.up, player.roleDir);
            Press(RoleDir.left);
            Assert.Equal((133, 15, RoleDir.left), (gd.x, gd.y, gd.direction));
            // With control taken away, the pad's down button neither moves nor turns the player,
            // even after ten steps.
            GameUIControl.Instance.NotAllowControl();
            Click(Panel_Control.Instance.btnDown);
            Engine.Run(10);
            At(GameAreaType.TEST_T1_H1_L2, 133, 15);
            Assert.Equal(RoleDir.left, player.roleDir);
            NoErrors();
        }

        [Fact]
        public void ADoorLeadsToTheLinkedAreaWithItsNPCsAndObjects()
        {
            StartGame();
            // The guide belongs to the outdoor area, so it is not loaded while the player is in
            // the house.
            Assert.Null(RoleManager.Instance.GetNPCByNameKey("k_world_guide"));
            Press(RoleDir.down, 2);
            At(GameAreaType.TEST_T1_H1_L2, 134, 10);
            // The third step down lands on the door. The test waits up to 600 steps for the
            // transfer to end.
            Press(RoleDir.down);
            Assert.True(Engine.RunUntil(() => !player.bTransfer, 600));
            // The player comes out below the door at 134,20, facing away from it. The door tile at
            // 134,19 is back on its `close` animation, and the town's NPC and chest at 124,22 are
            // loaded.
            At(GameAreaType.TEST_T1, 134, 20);
            Assert.Equal(RoleDir.up, player.roleDir);
            Assert.Equal("close", DoorManager.Instance.GetDoorCtrlInPoint(134, 19).GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
            Assert.NotNull(RoleManager.Instance.GetNPCByNameKey("k_world_guide"));
            Assert.NotNull(MapManager.Instance.GetMutObjCtrlInPoint(124, 22));
            Assert.True(Engine.RunUntil(() => Panel_Information.Instance.labAreaName.text == "Dawn Town", 300));
            NoErrors();
        }

        [Fact]
        public void ACrossMapTransferSavesBeforeItLoadsTheOtherMap()
        {
            StartAt(GameAreaType.TEST_T1, 135, 43, RoleDir.down);
            // Gold is changed just before the transfer, so the save file shows when it was
            // written.
            gd.gold = 1234;
            Press(RoleDir.up, 2);
            // Two steps up reach the map link. The wait allows up to 900 steps, since loading
            // another map takes longer than a door.
            Assert.True(Engine.RunUntil(() => !player.bTransfer, 900));
            Assert.Equal(MapAreaType.TM_Yanshi, MapManager.Instance.currMap.mapArea);
            At(GameAreaType.YS_T1, 108, 59);
            Assert.NotNull(RoleManager.Instance.GetNPCByNameKey("k_world_sailor"));
            Assert.Null(RoleManager.Instance.GetNPCByNameKey("k_world_guide"));
            // the file was written on the way, before the new map: the old map, the new gold
            string saved = DataHandle.Instance.DecryptString(DataHandle.Instance.LoadFile(DataManager.SavePath));
            GameData onDisk = Newtonsoft.Json.JsonConvert.DeserializeObject<GameData>(saved);
            Assert.Equal((MapAreaType.TM_TEST, GameAreaType.TEST_T1, 1234), (onDisk.mapType, onDisk.areaType, onDisk.gold));
            // One step up on the new map goes from y 59 to 60, and the data's area fields now name
            // Yanshi.
            Press(RoleDir.up);
            Assert.Equal((MapAreaType.TM_Yanshi, GameAreaType.YS_T1, 108, 60), (gd.mapType, gd.areaType, gd.x, gd.y));
            NoErrors();
        }

        [Fact]
        public void CrossingThePassLineChangesTheArea()
        {
            StartAt(GameAreaType.TEST_T1, 149, 26, RoleDir.down);
            // The second step right crosses the line into TEST_T2. The area's NPCs are swapped:
            // the hiker is loaded and the guide removed.
            Press(RoleDir.right, 2);
            At(GameAreaType.TEST_T2, 151, 26);
            Assert.NotNull(RoleManager.Instance.GetNPCByNameKey("k_world_hiker"));
            Assert.Null(RoleManager.Instance.GetNPCByNameKey("k_world_guide"));
            Assert.True(TransferManager.Instance.CheckAreaAction(MapAreaType.TM_TEST, GameAreaType.TEST_T2));
            // Stepping right and back left to the same tile 151,26 reports TEST_T1. The area
            // follows the crossing of the line, not a fixed tile.
            Press(RoleDir.right);
            Press(RoleDir.left);
            At(GameAreaType.TEST_T1, 151, 26);
            Assert.NotNull(RoleManager.Instance.GetNPCByNameKey("k_world_guide"));
            NoErrors();
        }

        [Fact]
        public void ATreasureGivesItsAwardAndIsGoneAfterAReload()
        {
            // Facing the chest at 124,22. A and accepting its dialog give 500 gold; the dialog
            // takes the text key, the prize name and the amount.
            StartAt(GameAreaType.TEST_T1, 125, 22, RoleDir.left);
            int gold = gd.gold;
            PressA();
            Accept("k111007", "Gold", 500);
            Assert.Equal(gold + 500, gd.gold);
            // After two steps the chest is gone and control is back.
            Engine.Run(2);
            Assert.Null(MapManager.Instance.GetMutObjCtrlInPoint(124, 22));
            Assert.True(GameUIControl.Instance.allowControl);
            // After a reload the gold is kept and the chest is still gone. The stone at 130,30 is
            // still there, so only the opened object is recorded. The chest's tile can now be
            // walked onto.
            Reload();
            Assert.Equal(gold + 500, gd.gold);
            Assert.Null(MapManager.Instance.GetMutObjCtrlInPoint(124, 22));
            Assert.NotNull(MapManager.Instance.GetMutObjCtrlInPoint(130, 30));
            Press(RoleDir.left);
            At(GameAreaType.TEST_T1, 124, 22);
            NoErrors();
        }

        [Fact]
        public void AKeyDoorOpensWithItsKeyAndSpendsIt()
        {
            StartAt(GameAreaType.TEST_T1, 123, 30, RoleDir.left);
            // Without item 3913 the door answers with its refusal text and stays shut; the step
            // left is blocked.
            PressA();
            Accept("k111021");
            Press(RoleDir.left);
            At(GameAreaType.TEST_T1, 123, 30);

            // With one item 3913 the door asks to open. The test waits up to 100 steps for the
            // item to be spent, then two more for the door object at 122,31 to go. After that the
            // player can pass to 122,30.
            gd.UpdateItemAmount(3913, 1);
            PressA();
            Accept("k111020");
            Assert.True(Engine.RunUntil(() => gd.GetItemAmount(3913) == 0, 100));
            Engine.Run(2);
            Assert.Null(MapManager.Instance.GetMutObjCtrlInPoint(122, 31));
            Press(RoleDir.left);
            At(GameAreaType.TEST_T1, 122, 30);
            NoErrors();
        }

        [Fact]
        public void AKeyDoorOfTwoShownPartsSpendsOneKey()
        {
            // the town's key door with its second part shown
            Resources.Load<FixedDataMar>("FixedData").mutObjDatas[0].areaDatas[0].mutObjList.Single(m => m.x == 122 && m.y == 31).Hide = false;
            StartAt(GameAreaType.TEST_T1, 123, 30, RoleDir.left, g => g.UpdateItemAmount(3913, 2));
            PressA();
            Accept("k111020");
            // Opening the door with two keys leaves one: a door of two parts still spends a single
            // key.
            Assert.True(Engine.RunUntil(() => gd.GetItemAmount(3913) < 2, 100));
            Engine.Run(2);
            Assert.Equal(1, gd.GetItemAmount(3913));
            NoErrors();
        }

        [Fact]
        public void AStoneIsPushedOnlyWithThePushItem()
        {
            StartAt(GameAreaType.TEST_T1, 129, 30, RoleDir.right);
            Press(RoleDir.right);
            // Without item 3916 the stone refuses with its text and stays at 130,30.
            Accept("k111032");
            Assert.NotNull(MapManager.Instance.GetMutObjCtrlInPoint(130, 30));

            gd.UpdateItemAmount(3916, 1);
            // With the item, a push moves the stone to 131,30 while the player stays on 129,30.
            // The next step right walks into the stone's old tile.
            Press(RoleDir.right);
            Assert.True(Engine.RunUntil(() => !player.bPushing, 100));
            Assert.NotNull(MapManager.Instance.GetMutObjCtrlInPoint(131, 30));
            At(GameAreaType.TEST_T1, 129, 30);
            Press(RoleDir.right);
            At(GameAreaType.TEST_T1, 130, 30);
            NoErrors();
        }

        [Fact]
        public void SurfingNeedsItsItem()
        {
            StartAt(GameAreaType.TEST_T1, 125, 40, RoleDir.left);
            // Walking into the water and pressing A at it both give the same refusal without item
            // 3048, and the player does not move.
            Press(RoleDir.left);
            Accept("k111013");
            At(GameAreaType.TEST_T1, 125, 40);
            PressA();
            Accept("k111013");

            gd.UpdateItemAmount(3048, 1);
            // With the item, A asks to surf. After the confirm the player moves onto the water at
            // 124,40 and the test waits until swimming and control are both set.
            PressA();
            Accept("k111003");
            Assert.True(Engine.RunUntil(() => player.playState == PlayState.swim && GameUIControl.Instance.allowControl, 200));
            At(GameAreaType.TEST_T1, 124, 40);
            Assert.True(player.bSwim);
            // Five presses up reach only 124,44, four tiles, so the fifth is blocked. Four down
            // return to 124,40 and one right lands on the shore at 125,40, where swimming ends and
            // the state goes back to idle.
            Press(RoleDir.up, 5);
            At(GameAreaType.TEST_T1, 124, 44);
            Press(RoleDir.down, 4);
            Press(RoleDir.right);
            At(GameAreaType.TEST_T1, 125, 40);
            Assert.False(player.bSwim);
            Assert.Equal(PlayState.idle, player.playState);
            NoErrors();
        }

        [Fact]
        public void TheHealerHealsTheParty()
        {
            // Facing the healer with the first pokemon at 1 hp. The first dialog heals the party
            // and the second closes with control back.
            StartAt(GameAreaType.TEST_T1_H1_L2, 131, 14, RoleDir.up, g => g.GetPokemon(0).hp = 1);
            Assert.False(gd.IsFullHpAndPP());
            PressA();
            Accept("k8296");
            Assert.True(gd.IsFullHpAndPP());
            Accept("k8012");
            Assert.True(GameUIControl.Instance.allowControl);
            NoErrors();
        }

        [Fact]
        public void TalkingToAnNPCShowsItsDialog()
        {
            // Standing below the guide and facing up. A opens its dialog and turns the guide down
            // to face the player, and control is taken away.
            StartAt(GameAreaType.TEST_T1, 128, 21, RoleDir.up);
            NPCBase guide = RoleManager.Instance.GetNPCByNameKey("k_world_guide");
            PressA();
            UIDialogMenu dialog = UIDialogMenu.Instance;
            Assert.True(dialog.panel.activeSelf);
            Assert.Equal("Welcome to Dawn Town!", dialog.labContent.text);
            Assert.Equal(RoleDir.down, guide.roleDir);
            Assert.False(GameUIControl.Instance.allowControl);
            // During the dialog the pad's left button neither moves nor turns the player. The Next
            // button closes the dialog and gives control back.
            Click(Panel_Control.Instance.btnLeft);
            Engine.Run(10);
            At(GameAreaType.TEST_T1, 128, 21);
            Assert.Equal(RoleDir.up, player.roleDir);
            Click(dialog.btnNext);
            Assert.False(dialog.panel.activeSelf);
            Assert.True(GameUIControl.Instance.allowControl);
            NoErrors();
        }

        [Fact]
        public void ALedgeIsJumpedDownAndBlocksTheWayUp()
        {
            StartAt(GameAreaType.TEST_T1, 130, 37, RoleDir.down);
            // One press down from y 37 jumps the ledge to y 35, two tiles. The step back up is
            // blocked.
            Press(RoleDir.down);
            At(GameAreaType.TEST_T1, 130, 35);
            Press(RoleDir.up);
            At(GameAreaType.TEST_T1, 130, 35);
            NoErrors();
        }

        [Fact]
        public void ARepelKeepsWildPokemonsAwayForItsSteps()
        {
            // Sets 40 steps of repel. The 30 presses go four right then four left, which keeps the
            // player on 140 to 144 in the grass.
            StartAt(GameAreaType.TEST_T1, 140, 32, RoleDir.right, g => g.noEncountCount = 40);
            for (int i = 0; i < 30; i++)
            {
                Press(i % 8 < 4 ? RoleDir.right : RoleDir.left);
            }
            Assert.False(BattleMgr.Instance.battling);
            // Each step uses one: 40 - 30 = 10 left, and no battle started.
            Assert.Equal(10, gd.noEncountCount);
            NoErrors();
        }

        [Fact]
        public void NPCsArePlacedByTheirSaveRecords()
        {
            // the guide stands where its record says, facing its way; the hiker's story record moved it
            // into town, hidden; the trainer is not placed
            StartAt(GameAreaType.TEST_T1, 126, 21, RoleDir.down, g =>
            {
                // Sets the guide's area record to its own position and facing, with
                // `usePositionSettings` on.
                NPCLoadData guide = g.GetNPCLoadData("k_world_guide", GameAreaType.TEST_T1);
                guide.usePositionSettings = true;
                guide.x = 126;
                guide.y = 25;
                guide.dir = RoleDir.left;
                // The hiker's story record starts at TEST_T2 160,28. It is moved into TEST_T1 at
                // 127,21 as loaded but inactive.
                NPCLoadData hiker = g.GetTaskNPCLoadData("k_world_hiker");
                Assert.Equal((GameAreaType.TEST_T2, 160, 28), (hiker.areaType, hiker.x, hiker.y));
                hiker.areaType = GameAreaType.TEST_T1;
                hiker.usePositionSettings = true;
                hiker.x = 127;
                hiker.y = 21;
                hiker.loadState = LoadState.LoadAndInactive;
                // `DoNotLoad` keeps the trainer out of the area entirely.
                g.GetNPCLoadData("k_world_trainer", GameAreaType.TEST_T1).loadState = LoadState.DoNotLoad;
            });

            RoleManager roles = RoleManager.Instance;
            NPCBase npc = roles.GetNPCByNameKey("k_world_guide");
            Assert.Equal((126, 25, RoleDir.left), (npc.tX, npc.tY, npc.roleDir));
            Assert.Null(roles.GetNPCByNameKey("k_world_trainer"));
            npc = roles.GetNPCByNameKey("k_world_hiker");
            // The hiker is loaded but inactive, so it does not block the step onto 127,21.
            Assert.False(npc.gameObject.activeSelf);
            Press(RoleDir.right);
            At(GameAreaType.TEST_T1, 127, 21);
            // Once activated, the hiker occupies 127,21. From 126,21 the step right is then
            // blocked.
            npc.gameObject.SetActive(true);
            Assert.True(roles.CheckRoleCollision(127, 21));
            player.SetRolePoint(126, 21);
            Press(RoleDir.right);
            At(GameAreaType.TEST_T1, 126, 21);

            // the hiker is no longer in its own area
            player.SetRolePoint(149, 26);
            Press(RoleDir.right, 2);
            At(GameAreaType.TEST_T2, 151, 26);
            Assert.Null(roles.GetNPCByNameKey("k_world_hiker"));
            NoErrors();
        }

        [Fact]
        public void AScriptedWalkTurnsWalksAndComesBackReversed()
        {
            StartAt(GameAreaType.TEST_T1, 130, 25, RoleDir.down);
            // Walks right 2 from 130,25, turns left without moving (0 steps), then walks up 1,
            // ending at 132,26. The 0.1f is passed with each walking entry.
            MoveCtrlNode node = new MoveCtrlNode();
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 2, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 0));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
            bool done = false;
            player.StartMove(node, () => done = true);
            Assert.True(Engine.RunUntil(() => done, 100));
            At(GameAreaType.TEST_T1, 132, 26);
            // `Reverse` flips both the order and each direction, giving down, right, left. Down 1,
            // the turn right and left 2 bring the player back to 130,25, facing left.
            node.Reverse();
            Assert.Equal(new[] { RoleDir.down, RoleDir.right, RoleDir.left }, node.moveDatas.Select(d => d.dir));
            done = false;
            player.StartMove(node, () => done = true);
            Assert.True(Engine.RunUntil(() => done, 100));
            At(GameAreaType.TEST_T1, 130, 25);
            Assert.Equal(RoleDir.left, player.roleDir);
            NoErrors();
        }

        [Fact]
        public void TheTownMapFliesToAVisitedTown()
        {
            // Starts in Yanshi holding item 3915, with TEST_T1 added as a visited area of the test
            // map.
            StartAt(GameAreaType.YS_T1, 108, 62, RoleDir.down, g =>
            {
                g.UpdateItemAmount(3915, 1);
                g.mapActAreas.Add(new MapActNode() { mapArea = MapAreaType.TM_TEST, actionAreas = new System.Collections.Generic.List<GameAreaType>() { GameAreaType.TEST_T1 } });
            }, MapAreaType.TM_Yanshi);
            MenuClick(Panel_Main.Instance.horList[3]);
            Panel_Map map = Object.FindObjectOfType<Panel_Map>();
            // The map panel shows an active label only for each visited town, here Dawn Town and
            // Yanshi City.
            Assert.Equal(new[] { "Dawn Town", "Yanshi City" }, map.GetComponentsInChildren<UILabel>().Where(l => l.gameObject.activeSelf).Select(l => l.text).OrderBy(t => t));
            Click(map.transform.Find("TEST_T1").gameObject);
            // Clicking TEST_T1 flies there. The test waits until control is back and the current
            // area has switched, then checks the landing tile 134,22 and that the NPCs were
            // swapped.
            Assert.True(Engine.RunUntil(() => GameUIControl.Instance.allowControl && TransferManager.Instance.currGameArea == GameAreaType.TEST_T1, 300));
            Assert.Equal(MapAreaType.TM_TEST, MapManager.Instance.currMap.mapArea);
            At(GameAreaType.TEST_T1, 134, 22);
            Assert.NotNull(RoleManager.Instance.GetNPCByNameKey("k_world_guide"));
            Assert.Null(RoleManager.Instance.GetNPCByNameKey("k_world_sailor"));
            NoErrors();
        }

        [Fact]
        public void LosingToATrainerWakesAtTheNearestBornPointHealed()
        {
            // Facing the trainer with the first pokemon at 1 hp, so the story battle is lost.
            // Yanshi is added as visited, yet the wake-up point is TEST_T1's 134,22.
            StartAt(GameAreaType.TEST_T1, 139, 22, RoleDir.right, g =>
            {
                g.mapActAreas.Add(new MapActNode() { mapArea = MapAreaType.TM_Yanshi, actionAreas = new System.Collections.Generic.List<GameAreaType>() { GameAreaType.YS_T1 } });
                g.GetPokemon(0).hp = 1;
            });
            int gold = gd.gold;
            PressA();
            Assert.Equal("Let's battle!", UIDialogMenu.Instance.labContent.text);
            Click(UIDialogMenu.Instance.btnNext);
            Assert.True(BattleMgr.Instance.battling);
            Assert.Equal(BattleMode.Story, BattleMgr.Instance.mode);
            Fight();
            // After the loss the player waits until the move to the born point is over. They wake
            // there facing down with the party fully healed and gold unchanged.
            Assert.True(Engine.RunUntil(() => !MapManager.goingToBornPoint && GameUIControl.Instance.allowControl, 600));
            At(GameAreaType.TEST_T1, 134, 22);
            Assert.Equal(RoleDir.down, player.roleDir);
            Assert.True(gd.IsFullHpAndPP());
            Assert.Equal(gold, gd.gold);
            // The trainer's `battleState` is `BattleAndGetAwards` after the loss.
            Assert.Equal(NPCBattleState.BattleAndGetAwards, RoleManager.Instance.GetNPCByNameKey("k_world_trainer").loadData.battleState);
            NoErrors();
        }

        [Fact]
        public void TheStoreTileOpensTheBox()
        {
            // Puts a copy of the first party pokemon in the box. A at the store tile opens the box
            // panel, whose list label begins with that pokemon's name and "Lv".
            StartAt(GameAreaType.TEST_T1, 148, 43, RoleDir.up, g => g.store.Add(g.GetPokemon(0)));
            PressA();
            GameObject store = GameObject.Find("UI Root/pnl_store");
            Assert.True(store.activeSelf);
            Assert.StartsWith(gd.store[0].GetDatabase().GetName() + " Lv", store.GetComponent<UIStoreSelectPkmInStore>().listLab.text);
            Assert.False(GameUIControl.Instance.allowControl);
            // The box takes control away while open, and its return button closes it and gives
            // control back.
            Click(store.GetComponent<UIStoreMain>().returnBtn);
            Assert.False(store.activeSelf);
            Assert.True(GameUIControl.Instance.allowControl);
            NoErrors();
        }

        [Fact]
        public void ABridgeIsCrossedAboveTheRoadAndHeldToItsWay()
        {
            StartAt(GameAreaType.TEST_F3_A1, 233, 45, RoleDir.right);
            // The step right onto the bridge at 234,45 puts the player on layer 11. There a press
            // up does not leave the bridge.
            Press(RoleDir.right);
            Assert.Equal(11, player.inLayer);
            Press(RoleDir.up);
            At(GameAreaType.TEST_F3_A1, 234, 45);
            // over the road's walls (235 and 238, layer 11) to the far end, back on the ground
            Press(RoleDir.right, 5);
            At(GameAreaType.TEST_F3_A1, 239, 45);
            Assert.Equal(9, player.inLayer);
            Press(RoleDir.left);
            At(GameAreaType.TEST_F3_A1, 239, 45);
            // After one press right and one left the player is on layer 11 again.
            Press(RoleDir.right);
            Press(RoleDir.left);
            Assert.Equal(11, player.inLayer);
            NoErrors();
        }

        [Fact]
        public void EachAltarOpensOnceTheOneBeforeIsBeaten()
        {
            StartAt(GameAreaType.TEST_F3_A1, 218, 59, RoleDir.down);
            // each panel shows its monster's level (the water monster's first fight is its level 60 one)
            System.Action<string, System.Action, string, int> altar = (refusal, beat, title, lv) =>
            {
                if (refusal != null)
                {
                    PressA();
                    Accept(refusal);
                    beat();
                }
                PressA();
                Panel_CelestialMonstersChallange cm = null;
                Assert.True(Engine.RunUntil(() => (cm = Panel_CelestialMonstersChallange.Instance) != null, 30));
                Engine.Run(2);
                Assert.Equal(Localization.Get(title), cm.transform.Find("labTitle").GetComponent<UILabel>().text);
                Assert.Equal("[b]" + lv + "[/b]", cm.transform.Find("celestialMonsterLevelLab").GetComponent<UILabel>().text);
                Click(cm.transform.Find("closeBtn").gameObject);
                Press(RoleDir.right, 2);
                Press(RoleDir.down);
            };
            altar("k6077", () => gd.isChallangeWoodCelestialMonster = true, "k525", 100);
            altar("k600080", () => gd.isChallangeSoilCelestialMonster = true, "k519", 100);
            // The third altar opens without a refusal, and its level is 60 rather than 100.
            altar(null, null, "k521", 60);
            altar("k600078", () => gd.isChallangeWaterCelestialMonster = true, "k523", 100);
            // The last altar, past the four panels, answers only with its silent message.
            PressA();
            Says("The thunder altar is silent.");
            NoErrors();
        }

        [Fact]
        public void WindCityIsEnteredFromTheFieldAndItsLiftChangesFloors()
        {
            StartAt(GameAreaType.TEST_F3_A1, 247, 58, RoleDir.up);
            // The step up enters the Wind city map. The test waits up to 900 steps, then checks
            // the first floor's entry tile 6,1 and its clerk.
            Press(RoleDir.up);
            Assert.True(Engine.RunUntil(() => !player.bTransfer, 900));
            Assert.Equal(MapAreaType.TM_Wind, MapManager.Instance.currMap.mapArea);
            At(GameAreaType.Feng_T1_H1_L1, 6, 1);
            Assert.NotNull(RoleManager.Instance.GetNPCByNameKey("k_world_clerk"));
            // Ten steps up reach the lift and bring up its floor panel. Floor3 moves the player to
            // 46,10 on the third floor, whose NPCs no longer include the clerk.
            Press(RoleDir.up, 10);
            Panel_WindCityPlay lift = Object.FindObjectOfType<Panel_WindCityPlay>();
            Click(lift.transform.Find("Floor3").gameObject);
            Idle();
            At(GameAreaType.Feng_T1_H1_L3, 46, 10);
            Assert.Null(RoleManager.Instance.GetNPCByNameKey("k_world_clerk"));
            // the same floor: the player steps back off the lift
            Press(RoleDir.up);
            Click(Object.FindObjectOfType<Panel_WindCityPlay>().transform.Find("Floor3").gameObject);
            Idle();
            At(GameAreaType.Feng_T1_H1_L3, 46, 10);
            NoErrors();
        }

        [Fact]
        public void APlateBesideAHouseDoorShowsTheHousesName()
        {
            StartAt(GameAreaType.TEST_T3, 96, 143, RoleDir.left);
            // Stepping beside the house door and waiting ten steps brings up the door plate panel
            // with the house's name.
            Press(RoleDir.left);
            Engine.Run(10);
            Assert.Equal("Training Hall", Object.FindObjectOfType<Panel_DoorPlateShow>().transform.Find("lab").GetComponent<UILabel>().text);
            NoErrors();
        }
    }
}
