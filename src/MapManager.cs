/*
 * Central map-side controller: it reads the tile event layers of the current map, spawns and tears
 * down the interactive map objects of each game area, and drives the player's reactions to tiles
 * and objects such as chests, key doors, pushable stones, swimming, bridges, grass encounters and
 * area or map transfers. Callers pass a tile coordinate, or an event id read through GetNodeEvent,
 * and get back a pass/fail flag or a small result code, often with a dialog, transition or
 * coroutine started as a side effect. Spawned objects are tracked in mutObjList and rcCurrMutObjs,
 * and the bLoadingMObj and bDeleteMObj flags make a delete wait for a running load to stop and a
 * load wait for both. Area changes keep one order: fade in, destroy the old area's objects and
 * NPCs, set the new area, load the new objects and NPCs, place the player, fade out and return
 * control. Awake must run before anything registers animations or objects, and Start needs the
 * other manager singletons to exist already.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using tk2dRuntime.TileMap;
using DG.Tweening;

public class MapManager : MonoBehaviour
{
    /// <summary>
    /// Continuation hook for area changes: it receives the previous and the new game area plus a
    /// callback that the handler must invoke, because the transfer code passes its own closing
    /// steps as that callback and only clears the player's transfer state and hides the transition
    /// once it runs.
    /// </summary>
    public delegate void ChangeAreaFCB(GameAreaType rcArea, GameAreaType currArea, Action cb);

    /// <summary>
    /// Single live instance, assigned in Awake and cleared in OnDestroy, so it is null before this
    /// component wakes and after it is destroyed.
    /// </summary>
    public static MapManager Instance { get; private set; }
    /// <summary>
    /// Passed unchanged to PokemonMgr.IsCurrentWeek in CheckAreaBattle; it keeps the value -1 until
    /// other code sets it.
    /// </summary>
    public int date = -1;

    /// <summary>
    /// Allocates every collection here rather than in Start so that other components may call
    /// AddAnimMap, AddMutObj or the load methods before this component's Start has run.
    /// </summary>
    void Awake()
    {
        Instance = this;
        currMap = new MapCtrlNode();
        mutObjList = new List<MutableObjControl>();
        mapAnims = new List<MapAnimCS>();
        // Fixed 256 by 256 grid indexed by tile x and y; AddAnimMap and CheckMapAnimShow index it
        // directly, so coordinates must lie in 0..255.
        mapAnimMap = new MapAnimCS[256, 256];
        rcCurrMutObjs = new Dictionary<MutableObjBase, MutableObjControl>();
    }

    /// <summary>
    /// Clears the static reference so later lookups of Instance see null instead of a destroyed
    /// component.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;
    }

    // Use this for initialization
    void Start()
    {
        // Fills mutObjDatas with the fixed placement data of all interactive objects, grouped by
        // map area and then by game area; every lookup and load in this class reads from that
        // list.
        ProjFileManager.Instance.fixedDataMar.GetMutObjData(ref mutObjDatas);
        areaTran = AreaTransition.Instance;
        roleMar = RoleManager.Instance;
        tranMar = TransferManager.Instance;
        uiControl = GameUIControl.Instance;

        // All spawned objects and loaded prefab templates are parented under this container, and
        // marking it DontDestroyOnLoad keeps them alive across Unity scene loads.
        moContainer = (new GameObject("AllMutObj")).transform;
        UnityEngine.Object.DontDestroyOnLoad(moContainer);
    }

    #region ----------MapData Load-----------
    /// <summary>
    /// Passed to MutableObjControl.Init for each object of the next load, and reset to false when
    /// that load (or a load of an area without data) ends, so setting it affects only one load.
    /// </summary>
    public bool mutLoadSave { get; set; }
    public GrassEFControl grassEffectPre;
    public ExcalmatoryMark excalmatoryMarkPre;
    public TreasureChestEF treasureChestEFPre;
    public Transform taskSign;
    /// <summary>
    /// True only while ForceToBornPoint's transition chain is running; it is set before the fade
    /// starts and cleared in the last step.
    /// </summary>
    public static bool goingToBornPoint { get; private set; }

    /// <summary>
    /// Fixed object data per map area; each entry holds areaDatas, one per game area, each with its
    /// own mutObjList of placements.
    /// </summary>
    private List<MutableObjData> mutObjDatas;
    public TreasureReward treasureReward;

    /// <summary>
    /// Every live interactive object that collision, trigger, pressure and ask checks iterate over,
    /// in insertion order, so the first matching object wins in those lookups.
    /// </summary>
    private List<MutableObjControl> mutObjList;
    private AreaTransition areaTran;
    private RoleManager roleMar;
    private TransferManager tranMar;
    private GameUIControl uiControl;
    private Transform moContainer;
    /// <summary>
    /// bLoadingMObj is true while HandleMutObjLoad runs; bDeleteMObj is true while a delete is
    /// pending or running and also tells a running load to stop early.
    /// </summary>
    private bool bLoadingMObj, bDeleteMObj;

    /// <summary>
    /// Optional predicate given the task event data list for an event id; CheckTaskEventData
    /// returns false when it is not set.
    /// </summary>
    public Func<List<int>, bool> taskEventDataCB;

    /// <summary>
    /// Holds the current map's eventMap; when eventMap is null GetNodeEvent reports -1 for every
    /// tile.
    /// </summary>
    public MapCtrlNode currMap { private set; get; }
    private MapAnimCS[,] mapAnimMap;

    /// <summary>
    /// Optional hook set through SetAreaChangeCB; when null the transfer code proceeds straight to
    /// its closing steps.
    /// </summary>
    private ChangeAreaFCB changeAreacb;
    /// <summary>
    /// One-shot permission consumed by SwitchMoveCheck on event 26: AskWaterToSwim and WalkToSwim
    /// set it, and the next water check clears it while switching the player to swimming.
    /// </summary>
    private bool bAllowSwim;
    /// <summary>
    /// Maps each fixed placement to the object spawned for it; DestroyMutObj sets an entry to null
    /// instead of removing it, so a key can outlive its object and is overwritten on the next load.
    /// </summary>
    private Dictionary<MutableObjBase, MutableObjControl> rcCurrMutObjs;
    /// <summary>
    /// Set to true by CheckAreaBattle when the rare odds roll succeeds in the current week, and
    /// passed to the AI lookup and AI player as the rare flag.
    /// </summary>
    public bool rare;
    private bool isTrueWeek;

    /// <summary>
    /// Animations currently shown by CheckMapAnimShow; they are stopped and hidden at the start of
    /// the next call before the list is rebuilt.
    /// </summary>
    private List<MapAnimCS> mapAnims { get; set; }

    /// <summary>
    /// Must be assigned before UseRestrict or ResetRestrictArea are called, since both write
    /// straight into it.
    /// </summary>
    public AreaRestrict areaRestrict { get; set; }

    public void SetAreaChangeCB(ChangeAreaFCB cb)
    {
        changeAreacb = cb;
    }

    /// <summary>
    /// Registers a map animation at a tile and hides it; it stays hidden until a CheckMapAnimShow
    /// window covers that tile. A second registration at the same tile replaces the first.
    /// </summary>
    public void AddAnimMap(MapAnimCS m, int x, int y)
    {
        mapAnimMap[x, y] = m;
        m.gameObject.SetActive(false);
    }

    public void RemoveAnimMap(int x, int y)
    {
        if (mapAnimMap != null)
        {
            mapAnimMap[x, y] = null;
        }
    }

    /// <summary>
    /// Shows only the animations inside a width by height tile window centred on (tX, tY), after
    /// stopping and hiding every animation shown by the previous call.
    /// </summary>
    public void CheckMapAnimShow(int tX, int tY, int width = 19, int height = 11)
    {
        // Worked example with the defaults: tX 10, tY 5, width 19 and height 11 give half sizes 9
        // and 5, so x runs 1..19 and y runs 0..10, a window of 19 by 11 tiles.
        int tgWidth = width / 2;
        int tgHeight = height / 2;

        MapAnimCS map;

        int mCount = mapAnims.Count;
        // Entries can be null when their objects were destroyed, so they are skipped rather than
        // touched.
        for (int i = 0; i < mCount; i++)
        {
            map = mapAnims[i];
            if (map == null)
            {
                continue;
            }
            map.gameObject.SetActive(false);
            map.Stop();
        }

        mapAnims.Clear();
        int startX = tX - tgWidth;
        int startY = tY - tgHeight;
        int endX = startX + width;
        int endY = startY + height;

        // Only negative coordinates are skipped; the far edges are not clamped, so callers must
        // keep startX + width and startY + height at or below 256.
        for (int x = startX; x < endX; x++)
        {
            if (x < 0)
            {
                continue;
            }
            for (int y = startY; y < endY; y++)
            {
                if (y < 0)
                {
                    continue;
                }
                map = mapAnimMap[x, y];
                if (map == null)
                {
                    continue;
                }
                mapAnims.Add(map);
                map.gameObject.SetActive(true);
                map.Play();
            }
        }
    }

    /// <summary>
    /// Turns the area restriction on or off; areaRestrict must not be null.
    /// </summary>
    public void UseRestrict(bool bUse)
    {
        areaRestrict.bRestrict = bUse;
    }

    /// <summary>
    /// Replaces the allowed area list by reference, so later changes to the caller's list are seen
    /// through areaRestrict.
    /// </summary>
    public void ResetRestrictArea(List<GameAreaType> areas)
    {
        areaRestrict.allowAreas = areas;
    }

    /// <summary>
    /// Every area is allowed: the result does not depend on gArea or on areaRestrict, so callers
    /// that check it go on with the area change.
    /// </summary>
    public bool AllowChangeArea(GameAreaType gArea)
    {
        return true;
    }

    /// <summary>
    /// Moves the player step tiles opposite to the facing direction with input locked, then shows a
    /// notice whose OK button returns control; with step 0 no tile is crossed before the notice.
    /// </summary>
    private void ControlLevel(int step)
    {
        PlayerControl player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();
        MoveCtrlNode ctrlNode = new MoveCtrlNode();
        ctrlNode.moveDatas.Add(new MoveCtrlData(RoleBase.DirectionReverse(player.roleDir), step, .1f));
        player.StartMove(ctrlNode, () =>
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k112000"), ()=> 
            {
                GameUIControl.Instance.AllowControl(); 
            });
        });
    }

    /// <summary>
    /// Handles the player asking about the object at (x, y): it finds the first object in
    /// mutObjList whose ask area covers the tile and reacts by its type. Returns false only when no
    /// object matches; any match returns true even for types with no branch here.
    /// </summary>
    public bool AskMutualObject(int x, int y)
    {
        MutableObjControl mc = null;
        foreach (MutableObjControl moc in mutObjList)
        {
            if (moc.CheckAsk(x, y))
            {
                mc = moc;
                break;
            }
        }

        if (mc == null)
        {
            return false;
        }

        // mo is the fixed placement; it is also the key passed to DestroyMutObj after the object
        // is used up.
        MutableObjBase mo = mc.fixedData;
        // Chest: input stays locked from here until the reward box or the no-reward path ends; the
        // open sprite, sound and chest effect come first and the reward is worked out only when
        // the effect ends.
        if (mo.mType == MutObjType.Treasure)
        {
            uiControl.NotAllowControl();
            mc.mSprite.SetSprite("Collect_open1");
            ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.OpenTreasure);
            GetTreasureChestEF().Play(mc.transform.position, () =>
            {
                Reward rew = null;
                // A positive itemID names a mission award with mo.amount copies; zero or less
                // draws the reward from treasureReward instead.
                if (mo.itemID > 0)
                {
                    MissionAward award = MissionManager.Instance.GetAward(mo.itemID);

                    if (award != null)
                    {
                        rew = new Reward();
                        rew.rewardName = Localization.Get(award.titleKey);
                        rew.rewardId = mo.itemID;
                        rew.amount = mo.amount;
                    }
                    else
                    {
                        // When the award id has no entry a notice is shown and rew stays null, so
                        // the chest is still removed below but nothing is granted.
                        UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k5157"), null);
                    }
                }
                else
                {
                    rew = treasureReward.GetReward();
                }

                if (rew != null)
                {
                    string str;
                    // The reward id range picks the message template: 4001..4003, 4008..4014 and
                    // 4022..4031 each have their own key and any other id uses the general one;
                    // for example id 4010 formats k111009 with the name and amount.
                    if (rew.rewardId>=4001 && rew.rewardId<=4003)
                    {
                        str = string.Format(Localization.Get("k111007"), Localization.Get(rew.rewardName), rew.amount);
                    }else if (rew.rewardId>=4008 && rew.rewardId<=4014)
                    {
                        str = string.Format(Localization.Get("k111009"), Localization.Get(rew.rewardName), rew.amount);
                    }
                    else if (rew.rewardId >= 4022 && rew.rewardId <= 4031)
                    {
                        str = string.Format(Localization.Get("k111008"), Localization.Get(rew.rewardName), rew.amount);
                    }else
                    {
                        str = string.Format(Localization.Get("k111000"), Localization.Get(rew.rewardName), rew.amount);
                    }

                    // Awards are applied only when the player dismisses the message; the chest
                    // object is then disabled and destroyed, the box counter is bumped and input
                    // returns.
                    UISingleton<UIConfirmationBox>.Instance.Show(str, () =>
                    {
                        MissionManager.Instance.ApplyAwards(rew.rewardId, rew.amount);
                        mc.Disable();
                        DestroyMutObj(mo);
                        AchievementTool.Instance.GetBox();
                       
						uiControl.AllowControl();
                    });
                }
                else
                {
                    // Without a reward the chest is removed at once and input is returned in the
                    // same step.
                    mc.Disable();
                    DestroyMutObj(mo);
                    AchievementTool.Instance.GetBox();

                    uiControl.AllowControl();
                }
            });
        }
        else if (mo.mType == MutObjType.Task)
        {
            // Task pickup: the pick is reported to MissionManager first, then CollectItem decides
            // whether the player sees a pickup message.
            int itemId = mo.itemID;
            MissionManager.Instance.SendParam(new PickItem() { hashId = mo.taskID, item_hashId = itemId });
            if (MissionManager.Instance.CollectItem(itemId))
            {
                // The message waits until no battle is running and no confirmation box is open, so
                // it neither appears over a battle nor replaces another box.
                LogicHelper.WaitUntil(() =>
                {
                    return (!BattleMgr.Instance.battling && !UISingleton<UIConfirmationBox>.Instance.opening);
                }, () =>
                {
                    UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k130003"), null);
                    Item item = ItemMgr.Instance.GetItem(itemId);
                    if (item != null)
                    {
                        GetAwardsManager.Instance.SetAwardsItem(1, item.database.icon, item.GetName());
                    }
                });
            }

            // The task object is removed whether or not CollectItem returned true, and input is
            // never locked in this branch.
            mc.Disable();
            DestroyMutObj(mo);
        }
        else if (mo.mType == MutObjType.Smash)
        {
            // Smash: input is locked first; every exit path, confirm after the animation, cancel,
            // or the missing-item notice, gives it back.
            uiControl.NotAllowControl();
            // Item 3046 must be held; with it the player is asked to confirm, without it a
            // different notice is shown.
            if (DataManager.I.currData.HasItem(3046))
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111001"), () =>
                {
                    // Order on confirm: the full-screen action animation, then the sound, then the
                    // object's own animation, and only after that is the object disabled,
                    // destroyed and input returned.
                    uiControl.PlayMutAnim(MutAnimType.Smash, () =>
                    {
                        ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.SpecialGravel);
                        mc.PlayAnim(() =>
                        {
                            mc.Disable();
                            DestroyMutObj(mo);
                            uiControl.AllowControl();
                        });
                    });
                }
                , () =>
                {
                    // Cancel leaves the object in place and only returns input.
                    uiControl.AllowControl();
                });
            }
            else
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111010"), () =>
                {
                    uiControl.AllowControl();
                });
            }
        }
        else if (mo.mType == MutObjType.CutIt)
        {
            // Same flow as Smash with item 3047 and different message keys and sound.
            uiControl.NotAllowControl();
            if (DataManager.I.currData.HasItem(3047))
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111012"), () =>
                {
                    uiControl.PlayMutAnim(MutAnimType.CutIt, () =>
                    {
                        ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.SpecialCutTree);
                        mc.PlayAnim(() =>
                        {
                            mc.Disable();
                            DestroyMutObj(mo);
                            uiControl.AllowControl();
                        });
                    });
                }
                , () =>
                {
                    uiControl.AllowControl();
                });
            }
            else
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111011"), () =>
                {
                    uiControl.AllowControl();
                });
            }
        }
        else if (mo.mType == MutObjType.KeyDoor)
        {
            // Key door: needs item 3913; every object sharing this door's doorNumber is opened
            // together and one key is spent.
            uiControl.NotAllowControl();
            int item_id = 3913;
            if (DataManager.I.currData.HasItem(item_id))
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111020"), () => 
                {
                    ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.OpenColorDoor);
                    int dn = mo.doorNumber;
                    // moblist and opened are shared by all completion callbacks created in the
                    // loop below, which is what lets several visible parts finish independently
                    // while the key is spent once.
                    List<MutableObjBase> moblist = new List<MutableObjBase>();
                    bool opened = false;
                    // The door itself also matches, since it has the same doorNumber; each
                    // matching part is disabled at once so it stops blocking and reacting.
                    foreach (MutableObjControl moc in mutObjList)
                    {
                        MutableObjBase m = moc.fixedData;
                        if (m.doorNumber == dn)
                        {
                            moc.Disable();
                            // Hidden parts play no animation; they are only gathered and destroyed
                            // by the callbacks of the visible parts.
                            if (m.Hide)
                            {
                                moblist.Add(m);
                            }
                            else
                            {
                                // Each visible part destroys the gathered hidden parts and then
                                // itself when its animation ends; repeated DestroyMutObj calls on
                                // an already cleared entry do nothing because the entry is null by
                                // then.
                                moc.PlayAnim(() =>
                                {
                                    if (moc != null)
                                    {
                                        int mcount = moblist.Count;
                                        for (int i = 0; i < mcount; i++)
                                        {
                                            DestroyMutObj(moblist[i]);
                                        }
                                    }
                                    DestroyMutObj(m);
                                    // Only the first finishing part spends the key and returns
                                    // input; for example with two visible parts the second
                                    // callback sees opened true and returns after destroying its
                                    // object.
                                    if (opened)
                                    {
                                        return;
                                    }
                                    opened = true;

                                    // The key is removed here, after an animation ends, not when
                                    // the player confirms.
                                    DataManager.I.currData.UpdateItemAmount(item_id, -1);
                                    uiControl.AllowControl();
                                }
                            );
                            }
                        }
                    }
                }
                , () =>
                {
                    uiControl.AllowControl();
                });
            }
            else
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111021"), () =>
                {
                    uiControl.AllowControl();
                });
            }
        }
        else if (mo.mType == MutObjType.KeyDoorR)
        {
            // Same flow as the KeyDoor branch, keyed to item 3911 with its own message keys.
            uiControl.NotAllowControl();
            int item_id = 3911;
            if (DataManager.I.currData.HasItem(item_id))
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111024"), () =>
                {
                    ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.OpenColorDoor);
                    int dn = mo.doorNumber;
                    List<MutableObjBase> moblist = new List<MutableObjBase>();
                    bool opened = false;
                    foreach (MutableObjControl moc in mutObjList)
                    {
                        MutableObjBase m = moc.fixedData;
                        if (m.doorNumber == dn)
                        {
                            moc.Disable();
                            if (m.Hide)
                            {
                                moblist.Add(m);
                            }
                            else
                            {
                                moc.PlayAnim(() =>
                                {
                                    if (moc != null)
                                    {
                                        int mcount = moblist.Count;
                                        for (int i = 0; i < mcount; i++)
                                        {
                                            DestroyMutObj(moblist[i]);
                                        }
                                    }
                                    DestroyMutObj(m);
                                    if (opened)
                                    {
                                        return;
                                    }
                                    opened = true;

                                    DataManager.I.currData.UpdateItemAmount(item_id, -1);
                                    uiControl.AllowControl();
                                }
                            );
                            }
                        }
                    }
                }
                , () =>
                {
                    uiControl.AllowControl();
                });
            }
            else
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111025"), () =>
                {
                    uiControl.AllowControl();
                });
            }
        }
        else if (mo.mType == MutObjType.KeyDoorY)
        {
            // Same flow as the KeyDoor branch, keyed to item 3912 with its own message keys.
            uiControl.NotAllowControl();
            int item_id = 3912;
            if (DataManager.I.currData.HasItem(item_id))
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111022"), () =>
                {
                    ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.OpenColorDoor);
                    int dn = mo.doorNumber;
                    List<MutableObjBase> moblist = new List<MutableObjBase>();
                    bool opened = false;
                    foreach (MutableObjControl moc in mutObjList)
                    {
                        MutableObjBase m = moc.fixedData;
                        if (m.doorNumber == dn)
                        {
                            moc.Disable();
                            if (m.Hide)
                            {
                                moblist.Add(m);
                            }
                            else
                            {
                                moc.PlayAnim(() =>
                                {
                                    if (moc != null)
                                    {
                                        int mcount = moblist.Count;
                                        for (int i = 0; i < mcount; i++)
                                        {
                                            DestroyMutObj(moblist[i]);
                                        }
                                    }
                                    DestroyMutObj(m);
                                    if (opened)
                                    {
                                        return;
                                    }
                                    opened = true;

                                    DataManager.I.currData.UpdateItemAmount(item_id, -1);
                                    uiControl.AllowControl();
                                }
                            );
                            }
                        }
                    }
                }
                , () =>
                {
                    uiControl.AllowControl();
                });
            }
            else
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111023"), () =>
                {
                    uiControl.AllowControl();
                });
            }
        }
        else if (mo.mType == MutObjType.EventNode)
        {
            // Event nodes hand the ask over to the object itself; input is not locked here.
            mc.AskEvent();
        }
        return true;
    }

    /// <summary>
    /// Pushes the stone mc one tile away from the player when the tile beyond it is free, the
    /// player holds item 3916 or is in area Gang_T2_H1_L1. Vertical cases are tested first, and a
    /// blocked direction falls through to the next test.
    /// </summary>
    private void HandlePushStone(MutableObjControl mc)
    {
        PlayerControl player = PlayerControl.Instance;

        int itemId = 3916;

        // Larger tY is treated as up here, the same as AllowFishingAction where facing up adds one
        // to y, so a stone above the player moves up by one.
        if (mc.tY > player.tY && CheckStonePass(mc.tX, mc.tY + 1))
        {
            if (DataManager.I.currData.HasItem(itemId) || TransferManager.Instance.currGameArea == GameAreaType.Gang_T2_H1_L1)
            {
                // bPushing stays true for the length of the move and is cleared by the move's
                // completion callback.
                player.bPushing = true;
                mc.Move(0, 1, () =>
                {
                    player.bPushing = false;
                });
            }
            else
            {
                // Without the item only a notice is shown; the stone stays and no state changes.
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111032"), () =>
                {
                });
            }
        }
        else if (mc.tY < player.tY && CheckStonePass(mc.tX, mc.tY - 1))
        {
            if (DataManager.I.currData.HasItem(itemId) || TransferManager.Instance.currGameArea == GameAreaType.Gang_T2_H1_L1)
            {
                player.bPushing = true;
                mc.Move(0, -1, () =>
                {
                    player.bPushing = false;
                });
            }
            else
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111032"), () =>
                {
                });
            }
        }
        else if (mc.tX < player.tX && CheckStonePass(mc.tX - 1, mc.tY))
        {
            if (DataManager.I.currData.HasItem(itemId) || TransferManager.Instance.currGameArea == GameAreaType.Gang_T2_H1_L1)
            {
                player.bPushing = true;
                mc.Move(-1, 0, () =>
                {
                    player.bPushing = false;
                });
            }
            else
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111032"), () =>
                {
                });
            }
        }
        else if (mc.tX > player.tX && CheckStonePass(mc.tX + 1, mc.tY))
        {
            if (DataManager.I.currData.HasItem(itemId) || TransferManager.Instance.currGameArea == GameAreaType.Gang_T2_H1_L1)
            {
                player.bPushing = true;
                mc.Move(1, 0, () =>
                {
                    player.bPushing = false;
                });
            }
            else
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111032"), () =>
                {

                });
            }
        }
    }

    /// <summary>
    /// A stone may enter a tile only when layer 11 has no event, no role or interactive object
    /// stands there and layer 7 does not hold event 26. With no event map, GetNodeEvent gives -1,
    /// which counts as blocked.
    /// </summary>
    private bool CheckStonePass(int x, int y)
    {
        int d = GetNodeEvent(x, y, 11);
        if (d != 0)
        {
            return false;
        }
        if (roleMar.CheckRoleCollision(x, y))
        {
            return false;
        }
        // bPush is false so this check never starts a chain push of another stone.
        if (CheckMutObjCollision(x, y, false))
        {
            return false;
        }
        if (d == 24)
        {
            return false;
        }
        d = GetNodeEvent(x, y, 7);
        if (d == 26)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Flattens the object placements of every map and game area into a new list; the placement
    /// objects themselves are shared, not copied.
    /// </summary>
    public List<MutableObjBase> GetAllMutualObject()
    {
        List<MutableObjBase> rmos = new List<MutableObjBase>();
        foreach (MutableObjData md in mutObjDatas)
        {
            foreach (MutableObjArea mo in md.areaDatas)
            {
                rmos.AddRange(mo.mutObjList);
            }
        }

        return rmos;
    }

    /// <summary>
    /// Flattens every game area entry of every map area into a new list.
    /// </summary>
    public List<MutableObjArea> GetAllMutObjArea()
    {
        List<MutableObjArea> marea = new List<MutableObjArea>();
        foreach (MutableObjData md in mutObjDatas)
        {
            marea.AddRange(md.areaDatas);
        }

        return marea;
    }

    /// <summary>
    /// Marks every Task object with this taskID in the given map and game area as LoadAndActive in
    /// the save data, so later loads of that area spawn it.
    /// </summary>
    public void ActiveTaskMutObj(MapAreaType mapArea, GameAreaType gameArea, int taskID)
    {
        GameData gd = DataManager.I.currData;
        foreach (MutableObjData md in mutObjDatas)
        {
            foreach (MutableObjArea area in md.areaDatas)
            {
                if (area.mapArea == mapArea && area.gameArea == gameArea)
                {
                    foreach (MutableObjBase mb in area.mutObjList)
                    {
                        if (mb.mType == MutObjType.Task && mb.taskID == taskID)
                        {
                            // The load record is read from the save data by the object's id within
                            // its area, and is expected to exist for each such object.
                            ItemLoadData ld = gd.GetItemLoadData(mb.idInArea, mapArea, gameArea);
                            ld.loadState = LoadState.LoadAndActive;
                        }
                    }
                }
            }
        }

        // When the changed area is the current one its objects are rebuilt right away so the new
        // state shows without an area change.
        if (tranMar.currGameArea == gameArea)
        {
            DestroyAreaMutObj();
            LoadAreaMutObj(mapArea, gameArea, null);
        }
    }

    /// <summary>
    /// Returns true when any interactive object blocks (x, y). With bPush a pushable stone found
    /// there is pushed, but the tile still counts as blocked for this step.
    /// </summary>
    public bool CheckMutObjCollision(int x, int y, bool bPush)
    {
        foreach (MutableObjControl mc in mutObjList)
        {
            if (mc.CheckCollision(x, y))
            {
                if (bPush && mc.fixedData.mType == MutObjType.Push)
                {
                    HandlePushStone(mc);
                }
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Asks every live object to write its own state back to the save data.
    /// </summary>
    public void SaveMutObj()
    {
        foreach (MutableObjControl moc in mutObjList)
        {
            moc.SaveData();
        }
    }

    /// <summary>
    /// Broadcasts two step events, the first with the coordinates, then fires each event node
    /// object whose trigger area covers (x, y).
    /// </summary>
    public void CheckMutObjTrigger(int x, int y)
    {
        EventManager.TriggerEvent("MOE_EVERY_STEP", null, x, y);
        EventManager.TriggerEvent("MOE_PLAYER_STEP", null);

        foreach (MutableObjControl moc in mutObjList)
        {
            if (moc.fixedData.mType != MutObjType.EventNode)
            {
                continue;
            }
            if (moc.CheckTrigger(x, y))
            {
                moc.TriggerEvent();
            }
        }
    }

    /// <summary>
    /// Disables every live object that reports it should disappear.
    /// </summary>
    public void AbolishTriggerObj()
    {
        foreach (MutableObjControl moc in mutObjList)
        {
            if (moc.IsDisappear())
            {
                moc.Disable();
            }
        }
    }

    /// <summary>
    /// True when the player or any other live object stands inside obj's trigger area; obj itself
    /// is skipped so it cannot press itself.
    /// </summary>
    public bool CheckPressure(MutableObjControl obj)
    {
        PlayerControl player = PlayerControl.Instance;
        if (obj.CheckTrigger(player.tX, player.tY))
        {
            return true;
        }

        foreach (MutableObjControl moc in mutObjList)
        {
            if (obj == moc)
            {
                continue;
            }
            if (obj.CheckTrigger(moc.tX, moc.tY))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first live object that collides with (x, y), or null.
    /// </summary>
    public MutableObjControl GetMutObjCtrlInPoint(int x, int y)
    {
        foreach (MutableObjControl moc in mutObjList)
        {
            if (moc.CheckCollision(x, y))
            {
                return moc;
            }
        }

        return null;
    }

    /// <summary>
    /// First fixed data entry for the map area, or null when that map has none.
    /// </summary>
    private MutableObjData GetMutObjAreaData(MapAreaType mArea)
    {
        foreach(MutableObjData moa in mutObjDatas)
        {
            if (moa.mapArea == mArea)
            {
                return moa;
            }
        }

        return null;
    }

    /// <summary>
    /// Resolves map area then game area; null at either step means the area has no interactive
    /// objects.
    /// </summary>
    private MutableObjArea GetMutObjArea(MapAreaType mArea, GameAreaType gArea)
    {
        MutableObjData moa = GetMutObjAreaData(mArea);
        if (moa == null)
        {
            return null;
        }

        foreach (MutableObjArea mta in moa.areaDatas)
        {
            if (mta.gameArea == gArea)
            {
                return mta;
            }
        }

        return null;
    }

    /// <summary>
    /// Adds an object once and keeps its GameObject alive across scene loads, like the objects this
    /// class spawns itself.
    /// </summary>
    public void AddMutObj(MutableObjControl moc)
    {
        if (!mutObjList.Contains(moc))
        {
            mutObjList.Add(moc);
            UnityEngine.Object.DontDestroyOnLoad(moc.gameObject);
        }
    }

    public void RemoveMutObj(MutableObjControl moc)
    {
        mutObjList.Remove(moc);
    }

    /// <summary>
    /// Tears down the objects of the area TransferManager currently reports.
    /// </summary>
    public void DestroyAreaMutObj()
    {
        DestroyAreaMutObj(tranMar.currMapArea, tranMar.currGameArea);
    }

    /// <summary>
    /// Runs only when the area has fixed object data; the coroutine then destroys every tracked
    /// object, not just those of the named area.
    /// </summary>
    public void DestroyAreaMutObj(MapAreaType mArea, GameAreaType gArea)
    {
        MutableObjArea moArea = GetMutObjArea(mArea, gArea);
        if (moArea == null)
        {
            return;
        }
        // StartCoroutine runs the body up to its first yield at once, so when no load is running
        // the old objects are destroyed before this call returns and before a following
        // LoadAreaMutObj starts.
        StartCoroutine(DestroyAreaMutObjIn(moArea, mArea, gArea));
    }

    public IEnumerator DestroyAreaMutObjIn(MutableObjArea area, MapAreaType mArea, GameAreaType gArea)
    {
        // Setting the flag before waiting makes a running HandleMutObjLoad break out after its
        // current object, so the wait below ends soon.
        bDeleteMObj = true;
        while (bLoadingMObj)
        {
            yield return null;
        }

        // Every tracked object is destroyed; entries already cleared by DestroyMutObj are null and
        // skipped.
        foreach (MutableObjControl moc in rcCurrMutObjs.Values)
        {
            if (moc != null)
            {
                UnityEngine.Object.Destroy(moc.gameObject);
            }
        }
        rcCurrMutObjs.Clear();

        // Unloads assets no longer referenced, such as textures used only by the destroyed
        // objects.
        Resources.UnloadUnusedAssets();

        bDeleteMObj = false;
    }

    /// <summary>
    /// Destroys the object spawned for one placement and clears its entry; mo must already be a key
    /// of rcCurrMutObjs, since the dictionary indexer throws KeyNotFoundException otherwise.
    /// </summary>
    public void DestroyMutObj(MutableObjBase mo)
    {
        if (rcCurrMutObjs[mo]!=null)
        {
            UnityEngine.Object.Destroy(rcCurrMutObjs[mo].gameObject);
            rcCurrMutObjs[mo] = null;
        }
    }

    /// <summary>
    /// Spawns the objects of one game area and then calls fl; when the area has no object data fl
    /// is called at once and mutLoadSave is still reset.
    /// </summary>
    public void LoadAreaMutObj(MapAreaType mArea, GameAreaType gArea, Action fl)
    {
        MutableObjArea moArea = GetMutObjArea(mArea, gArea);
        if (moArea != null)
        {
            StartCoroutine(HandleMutObjLoad(moArea, fl));
        }
        else
        {
            mutLoadSave = false;
            if (fl != null)
            {
                fl();
            }
        }
    }

    /// <summary>
    /// Waits for any delete or load to finish, then spawns each placement whose save record allows
    /// it, loading each prefab once per asset name and destroying the templates at the end.
    /// </summary>
    private IEnumerator HandleMutObjLoad(MutableObjArea area, Action fl)
    {
        while (bDeleteMObj || bLoadingMObj)
        {
            yield return null;
        }
        bLoadingMObj = true;

        // Prefab templates loaded during this call, keyed by asset name, so several objects of one
        // type share one load.
        Dictionary<string, GameObject> pres = new Dictionary<string, GameObject>();
        foreach (MutableObjBase mo in area.mutObjList)
        {
            ItemLoadData ld = DataManager.I.currData.GetItemLoadData(mo.idInArea, area.mapArea, area.gameArea);

            // Placements with no load record, or marked DoNotLoad, are not spawned.
            if (ld == null || ld.loadState == LoadState.DoNotLoad)
            {
                continue;
            }

            string moname; 
            GameObject p = null;
            // The asset name is the placement's assetType, or the object type's enum name when
            // assetType is empty.
            if (string.IsNullOrEmpty(mo.assetType))
            {
                moname = mo.mType.ToString();
            }
            else
            {
                moname = mo.assetType;
            }

            bool load = false;
            if (!pres.ContainsKey(moname))
            {
                load = true;
                // The load callback may run later, so load stays true and the loop below yields
                // each frame until it runs. A failed load leaves no template entry, so the next
                // object with that name tries again.
                LoadResourceManager.Instance.LoadMutObj(moname, (go) => 
                {
                    p = go;
                    if (p != null)
                    {
                        p.transform.parent = moContainer;
                        pres.Add(moname, p);
                    }
                    load = false;
                }
                );
            }
            else
            {
                p = pres[moname];
            }

            while (load)
            {
                yield return null;
            }

            if (p != null)
            {
                // Each object is a fresh copy of the template with a MutableObjControl added to
                // it.
                MutableObjControl moc = UnityEngine.Object.Instantiate(p).AddComponent<MutableObjControl>();
                moc.transform.parent = moContainer;
                // A key may already exist with a null or stale value from an earlier load of this
                // area, so it is overwritten rather than added twice.
                if (rcCurrMutObjs.ContainsKey(mo))
                {
                    rcCurrMutObjs[mo] = moc;
                }
                else
                {
                    rcCurrMutObjs.Add(mo, moc);
                }

                // fixedData and loadData must be set before Init, which is given mutLoadSave for
                // this load.
                moc.fixedData = mo;
                moc.loadData = ld;
                moc.Init(mutLoadSave);

                mutObjList.Add(moc);
            }
            else
            {
                Debug.LogWarning("物体" + moname + "加载失败！");
            }

            // A delete requested during the load stops it after the current object; the remaining
            // placements are skipped and fl still runs.
            if (bDeleteMObj)
            {
                bDeleteMObj = false;
                break;
            }
        }

        // The templates are only sources for copies, so they are destroyed once every copy has
        // been made.
        foreach (GameObject go in pres.Values)
        {
            if (go != null)
            {
                UnityEngine.Object.Destroy(go);
            }
        }

        bLoadingMObj = false;
        mutLoadSave = false;

        if (fl != null)
        {
            fl();
        }
    }
    #endregion

    #region ---------Others---------
    /// <summary>
    /// Each call returns a new copy of the prefab; the caller owns it and must destroy it.
    /// </summary>
    public GrassEFControl GetGrassEffect()
    {
        return UnityEngine.Object.Instantiate(grassEffectPre);
    }

    public ExcalmatoryMark GetExcalmatoryMark()
    {
        return UnityEngine.Object.Instantiate(excalmatoryMarkPre);
    }

    public TreasureChestEF GetTreasureChestEF()
    {
        return UnityEngine.Object.Instantiate(treasureChestEFPre);
    }

    /// <summary>
    /// Builds a new task marker for the type, or returns null for None without creating anything.
    /// </summary>
    public Transform GetTaskSign(TaskSignType type)
    {
        if (type == TaskSignType.None)
        {
            return null;
        }
        Transform instance = UnityEngine.Object.Instantiate(taskSign);
        tk2dSprite ctrl = instance.GetComponent<tk2dSprite>();

        // The M and S variants share one sprite each, so only three sprites are used; any other
        // type keeps the prefab's own sprite.
        switch (type)
        {
            case TaskSignType.AcceptM:
            case TaskSignType.AcceptS:
                ctrl.SetSprite("tanhao0");
                break;
            case TaskSignType.ContinueM:
            case TaskSignType.ContinueS:
                ctrl.SetSprite("wenhao0");
                break;
            case TaskSignType.FinishM:
            case TaskSignType.FinishS:
                ctrl.SetSprite("wenhao1");
                break;
            default:
                break;
        }

        return ctrl.transform;
    }
    #endregion

    /// <summary>
    /// Reads the integer attached to the tile at (x, y) on one layer of the event map: -1 when
    /// there is no event map, 0 when the tile is empty, has no info or a value of zero or less,
    /// otherwise that value.
    /// </summary>
    public int GetNodeEvent(int x, int y, int layer)
    {
        if (currMap.eventMap == null)
        {
            return -1;
        }

        int tileID = currMap.eventMap.GetTileIdAtPosition(currMap.eventMap.GetTilePosition(x, y), layer);
        if (tileID < 0)
        {
            return 0;
        }

        TileInfo info = currMap.eventMap.GetTileInfoForTileId(tileID);
        if (info == null || info.intVal <= 0)
        {
            return 0;
        }

        return info.intVal;
    }

    /// <summary>
    /// The layer checked depends on the player's move layer: layer 9 reads event layer 11, layer 11
    /// reads event layer 12, and any other layer is always passable. A missing event map blocks, an
    /// empty tile passes, anything else goes to CheckNodePass(eventID).
    /// </summary>
    public bool CheckNodePass(int x, int y)
    {
        PlayerControl player = PlayerControl.Instance;
        int d;
        if (player.inLayer == 9)
        {
            d = GetNodeEvent(x, y, 11);
        }
        else if (player.inLayer == 11)
        {
            d = GetNodeEvent(x, y, 12);
        }
        else
        {
            return true;
        }

        if (d < 0)
        {
            return false;
        }
        else if (d == 0)
        {
            return true;
        }
        else
        {
            return CheckNodePass(d);
        }
    }

    /// <summary>
    /// Event 3 is the only id that blocks movement here.
    /// </summary>
    public bool CheckNodePass(int eventID)
    {
        if (eventID == 3)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    #region ------------Grass--------------
    /// <summary>
    /// A tile counts as grass when its event on layer 11 is 201.
    /// </summary>
    public bool CheckInGrass(int x, int y)
    {
        return (GetNodeEvent(x, y, 11) == 201);
    }

    /// <summary>
    /// Only event 201 spawns a grass effect; the effect is a new copy each time.
    /// </summary>
    public void PlayFCEffect(int eventID, RoleBase role)
    {
        if (eventID == 201)
        {
            GrassEFControl ctrl = GetGrassEffect();
            ctrl.PlayEF(role);
        }
    }

    /// <summary>
    /// Maps encounter tiles to a fight type: 201 gives 1, 202 gives 2, 203 gives 3; any other id
    /// sets fcType to 0 and returns false.
    /// </summary>
    public bool CheckFight(int eventID, ref int fcType)
    {
        if (eventID == 201)
        {
            fcType = 1;
            return true;
        }
        else if (eventID == 202)
        {
            fcType = 2;
            return true;
        }
        else if (eventID == 203)
        {
            fcType = 3;
            return true;
        }
        else
        {
            fcType = 0;
            return false;
        }
    }

    /// <summary>
    /// Starts a random wild battle for an encounter tile unless a fight search is waiting, the tile
    /// is not an encounter tile, the move is task-driven or automatic, an encounter-free step count
    /// remains, or a battle is already running.
    /// </summary>
    public void HandleToFight(int cfID, bool bTask, bool bAuto, GameData data)
    {

        int fcType = 0;
        bool check = CheckFight(cfID, ref fcType);

        if (FightSearch.waiting)
        {
            return;
        }
        if (!check)
        {
            return;
        }
        if(bTask)
        {
            return;
        }
        if(bAuto)
        {
            return;
        }

        if (data.noEncountCount <= 0)
        {
            if (!BattleMgr.Instance.battling)
            {
                // Fight type 3 picks the fish battle scene; types 1 and 2 use the default scene.
                FightSceneType st = fcType == 3 ? FightSceneType.FishFight : FightSceneType.Default;
                CheckAreaBattle(fcType, st);
            }
        }
    }

    #endregion
    #region ------------EventNodes--------------

    /// <summary>
    /// World position of a tile centre on a layer, or the origin when there is no event map.
    /// </summary>
    public Vector3 GetMapNodeWorldPos(int x, int y, int layer)
    {
        if (currMap.eventMap == null)
        {
            return Vector3.zero;
        }

        return currMap.eventMap.GetTilePosition(x, y, layer);
    }

    /// <summary>
    /// Shows the area name only when the area has a name entry, was not flagged as already shown,
    /// and its name differs from the one stored in DoorPlateManager.currAreaStr, so walking around
    /// inside one area does not repeat it.
    /// </summary>
    public void ShowAreaName(GameAreaType currentType)
    {
        if (AreaItemManager.Instance.IsExistArea(currentType)
            && currentType != AreaItemManager.Instance.AlreadyShow)
        {
            string currentNodeName = AreaItemManager.Instance.GetAreaName(currentType);
            if (currentNodeName != DoorPlateManager.currAreaStr)
            {
                DoorPlateManager.currAreaStr = currentNodeName;
            }
            else
            {
                return;
            }

            DoorPlateManager.Instance.Setlab(currentNodeName);

            if (Panel_Information.Instance != null)
            {
                Panel_Information.Instance.SetAreaName(currentNodeName);
            }
        }
    }

    public void OpenCopyBossPanel(int eventId)
    {

    }

    /// <summary>
    /// Only event ids 150 to 170 inclusive show a door plate for the current game area.
    /// </summary>
    public void DoorplateInForWard(int eventID)
    {
        if (eventID < 150 || eventID > 170)
        {
            return;
        }

        DoorplateDialogShow(tranMar.currGameArea, eventID);
    }  

    /// <summary>
    /// Skips the label when the same name is already on display, so standing on the tile does not
    /// redraw it.
    /// </summary>
    private void DoorplateDialogShow(GameAreaType type, int eventId)
    {
        DoorPlateItem item = DoorPlateManager.Instance.GetDoorPlateByAreaAndEventId(type, eventId);
        if (item != null)
        {
            if(DoorPlateManager.Instance.ShowLab != string.Empty && DoorPlateManager.Instance.ShowLab == item.GetName())
            {
                return;
            }

            DoorPlateManager.Instance.Setlab(item.GetName());
        }
    }

    /// <summary>
    /// Event 30 only; the wind map runs the floor selection panel until its pass state is set, and
    /// the other map cases do nothing here.
    /// </summary>
    public void OpenLevel(int eventID)
    {
        if (eventID != 30)
        {
            return;
        }

        GameData data = DataManager.I.currData;
        PlayerControl player = PlayerControl.Instance;
        MoveCtrlNode node = new MoveCtrlNode();
        switch (tranMar.currMapArea)
        {
            case MapAreaType.TM_Water:
                if (data.GetPassState(MapAreaType.TM_Water))
                {
                    break;
                }
                break;

            case MapAreaType.TM_Wind:
                if (!data.GetPassState(MapAreaType.TM_Wind))
                {
                    // The floor of the current area is written into the save data first and
                    // lastfloor is read back from it, clamped to at least 1.
                    int currentFloor = UsePointManager.Instance.GetFloor(tranMar.currGameArea);
                    data.currentFloor_windCity = currentFloor;
                    int lastfloor = data.currentFloor_windCity;
                    if (lastfloor <= 0)
                    {
                        lastfloor = 1;
                    }
                    TransferManager tMgr = TransferManager.Instance;

                    uiControl.NotAllowControl();
                    // Input stays locked from here until either the teleport chain or the one-step
                    // move ends.
                    uiControl.LoadUINP(GameUIType.Panel_WindCity,
                        (go) =>
                        {
                            Panel_WindCityPlay ctrl = go.GetComponent<Panel_WindCityPlay>();
                            ctrl.Show(() =>
                            {
                                int currfloor = data.currentFloor_windCity;
                                // A changed floor value after the panel closes means a teleport to
                                // that floor's point; the same floor means the player steps one
                                // tile down and back out.
                                if (lastfloor != currfloor)
                                {
                                    player.bTransfer = true;
                                    AreaTransition at = AreaTransition.Instance;
                                    UsePoint point = UsePointManager.Instance.GetPoint(currfloor);

                                    at.ShowPanel(true);
                                    at.Play(TranTexType.Accsee, true,
                                                () =>
                                                {
                                                    // The player is placed while the screen is covered,
                                                    // before the old objects and NPCs are torn down and
                                                    // the new ones are loaded.
                                                    player.SetRolePoint(point.x, point.y);
                                                    player.SetDirection(RoleDir.up);

                                                    DestroyAreaMutObj(point.map, point.area);
                                                    roleMar.DestroyAreaNPC(point.map, point.area);
                                                    if (player.henchman != null)
                                                    {
                                                        player.henchman.ApproachRole(player);
                                                    }

                                                    LoadAreaMutObj(point.map, point.area, () => { });
                                                    roleMar.LoadAreaNPC(point.map, point.area, () =>
                                                    {
                                                        // The fade out, area switch and control return wait
                                                        // for the NPC load; the object load runs alongside
                                                        // it with an empty callback.
                                                        at.Play(TranTexType.Accsee, false,
                                                         () =>
                                                         {
                                                             player.bTransfer = false;
                                                             areaTran.ShowPanel(false);
                                                             tMgr.SetArea(point.map, point.area);
                                                             uiControl.AllowControl();
                                                         });
                                                    });
                                                });
                                }
                                else
                                {
                                    node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, .1f));
                                    player.StartMove(node, () =>
                                    {
                                        uiControl.AllowControl();
                                    });
                                }
                            });
                        });
                }
                break;

            case MapAreaType.TM_Fire:
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Only event ids 125 to 149 are task event tiles; any other id, or a missing callback, gives
    /// false.
    /// </summary>
    public bool CheckTaskEventData(int eventID)
    {
        if (eventID < 125 || eventID >= 150)
        {
            return false;
        }

        if (taskEventDataCB != null)
        {
            return taskEventDataCB(tranMar.GetTaskEventData(eventID));
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Only event ids 100 to 124 are area pass gates; any other id lets movement through.
    /// </summary>
    public bool PassCheck(int eventID)
    {
        if (eventID < 100 || eventID >= 125)
        {
            return true;
        }

        PlayerControl player = PlayerControl.Instance;

        PassCheckNode node = tranMar.GetPCNodeByID(eventID);
        if (node != null)
        {
            // The gate has two sides: facing data1's direction switches to data1's area, facing
            // data2's switches to data2's, and already being in that area needs no switch.
            if (node.data1.handleDir == player.roleDir)
            {
                if (tranMar.currGameArea == node.data1.gameArea)
                {
                    return true;
                }

                if (AllowChangeArea(node.data1.gameArea))
                {
                    // NPCs and objects of the side being left are torn down before the entered
                    // side's are loaded, then the area is switched; the loads are started, not
                    // awaited.
                    roleMar.DestroyAreaNPC(node.mapArea, node.data2.gameArea);
                    roleMar.LoadAreaNPC(node.mapArea, node.data1.gameArea, () => { });

                    DestroyAreaMutObj(node.mapArea, node.data2.gameArea);
                    LoadAreaMutObj(node.mapArea, node.data1.gameArea, () => { });

                    tranMar.SetArea(node.mapArea, node.data1.gameArea);
                }
                else
                {
                    // Refused area: the player is stepped back one tile and the move is cancelled.
                    ControlLevel(1);
                    return false;
                }
            }
            else if (node.data2.handleDir == player.roleDir)
            {
                if (tranMar.currGameArea == node.data2.gameArea)
                {
                    return true;
                }

                if (AllowChangeArea(node.data2.gameArea))
                {
                    roleMar.DestroyAreaNPC(node.mapArea, node.data1.gameArea);
                    roleMar.LoadAreaNPC(node.mapArea, node.data2.gameArea, () => { });

                    DestroyAreaMutObj(node.mapArea, node.data1.gameArea);
                    LoadAreaMutObj(node.mapArea, node.data2.gameArea, () => { });

                    tranMar.SetArea(node.mapArea, node.data2.gameArea);
                }
                else
                {
                    ControlLevel(1);
                    return false;
                }
            }
        }
        // A gate not found for the id, or faced from neither side, lets movement through
        // unchanged.
        return true;
    }

    /// <summary>
    /// Checks movement on bridge tiles 13 to 18, with the player on the bridge when on move layer
    /// 11. On the bridge, 13 to 15 allow only left or right and 16 to 18 only up or down; off it,
    /// 14, 15, 17 and 18 each bar one direction. Other ids always pass.
    /// </summary>
    public bool MoveAbleInBridge(int eventID)
    {
        bool onBridge = PlayerControl.Instance.inLayer == 11;
        RoleDir dir = PlayerControl.Instance.roleDir;

        switch (eventID)
        {
            // Event 13 limits only movement on the bridge; off the bridge every direction passes.
            case 13:
                if (onBridge)
                {
                    if (dir == RoleDir.up || dir == RoleDir.down)
                    {
                        return false;
                    }
                }
                break;
            case 14:
                if (onBridge)
                {
                    if (dir == RoleDir.up || dir == RoleDir.down)
                    {
                        return false;
                    }
                }
                else
                {
                    if (dir == RoleDir.left)
                    {
                        return false;
                    }
                }
                break;
            case 15:
                if (onBridge)
                {
                    if (dir == RoleDir.up || dir == RoleDir.down)
                    {
                        return false;
                    }
                }
                else
                {
                    if (dir == RoleDir.right)
                    {
                        return false;
                    }
                }
                break;
            // Event 16 limits only movement on the bridge; off the bridge every direction passes.
            case 16:
                if (onBridge)
                {
                    if (dir == RoleDir.left || dir == RoleDir.right)
                    {
                        return false;
                    }
                }
                break;
            case 17:
                if (onBridge)
                {
                    if (dir == RoleDir.left || dir == RoleDir.right)
                    {
                        return false;
                    }
                }
                else
                {
                    if (dir == RoleDir.up)
                    {
                        return false;
                    }
                }
                break;
            case 18:
                if (onBridge)
                {
                    if (dir == RoleDir.left || dir == RoleDir.right)
                    {
                        return false;
                    }
                }
                else
                {
                    if (dir == RoleDir.down)
                    {
                        return false;
                    }
                }
                break;
            default:
                break;
        }

        return true;
    }

    /// <summary>
    /// Tiles 20 to 23 switch the move layer: facing right on 20, left on 21, down on 22 or up on 23
    /// puts the player on layer 11, any other facing puts the player on layer 9.
    /// </summary>
    public void SetUpBridgeTilesLayer(int eventID)
    {
        if (eventID >= 20 && eventID <= 23)
        {
            PlayerControl player = PlayerControl.Instance;

            if (eventID == 20)
            {
                if (player.roleDir == RoleDir.right)
                {
                    player.ChangeMoveLayer(11);
                }
                else
                {
                    player.ChangeMoveLayer(9);
                }
            }
            else if (eventID == 21)
            {
                if (player.roleDir == RoleDir.left)
                {
                    player.ChangeMoveLayer(11);
                }
                else
                {
                    player.ChangeMoveLayer(9);
                }
            }
            else if (eventID == 22)
            {
                if (player.roleDir == RoleDir.down)
                {
                    player.ChangeMoveLayer(11);
                }
                else
                {
                    player.ChangeMoveLayer(9);
                }
            }
            else if (eventID == 23)
            {
                if (player.roleDir == RoleDir.up)
                {
                    player.ChangeMoveLayer(11);
                }
                else
                {
                    player.ChangeMoveLayer(9);
                }
            }
        }
    }

    /// <summary>
    /// Layer 8 event 72 passes the tile's x and the player's facing to TimeSpaceMgr, whose result
    /// is returned; other tiles give false.
    /// </summary>
    public bool TryTriggerTimeSpaceGateEvent(int x, int y)
    {
        if (GetNodeEvent(x, y, 8) == 72)
        {
            return TimeSpaceMgr.Instance.TryTriggerClickEvent(x, PlayerControl.Instance.roleDir);
        }

        return false;
    }

    /// <summary>
    /// Layer 8 event 81 opens the time space menu and reports true so the caller knows the tap was
    /// used.
    /// </summary>
    public bool TryOpenTSUIMenu(int x, int y)
    {
        if (GetNodeEvent(x, y, 8) == 81)
        {
            TimeSpaceMgr.Instance.OpenUIMenu();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Layer 8 event 101 opens the same menu as TryOpenTSUIMenu but reports nothing.
    /// </summary>
    public void OpenDuiZhanTaUI(int x, int y)
    {
        if (GetNodeEvent(x, y, 8) == 101)
        {
            TimeSpaceMgr.Instance.OpenUIMenu();
        }
    }

    /// <summary>
    /// An open heal tutorial takes the tap first and the tile is not checked at all.
    /// </summary>
    public void OpenZhiliaoyiqi(int x, int y)
    {
		if(AddHPTutorial.Instance != null && AddHPTutorial.Instance.isOpen)
		{
			AddHPTutorial.Instance.ClickOne();
			return;
		}

        // Layer 8 event 65 starts the heal prompt.
        if (GetNodeEvent(x, y, 8) == 65)
        {
            Zhiliaoyiqi();
        }
    }

    /// <summary>
    /// Resets the shader on the loaded object, plays the sound, keeps the object for one second,
    /// destroys it and shows a notice whose OK returns input.
    /// </summary>
    private IEnumerator RemoveZhiliaoyiqi(GameObject obj)
    {
        obj.transform.ResetShader();
        ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.CenterBolld);

        yield return new WaitForSeconds(1.0f);

        Destroy(obj);
		
        Action okCall = () =>
        {

            GameUIControl.Instance.AllowControl();
        };

        UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k8012"), okCall);
    }

    /// <summary>
    /// Locks input and asks for confirmation; confirm loads the heal object from its asset bundle,
    /// resets HP and PP and starts its removal, while cancel only returns input.
    /// </summary>
    private void Zhiliaoyiqi()
    {
        GameUIControl.Instance.NotAllowControl();

        Action okCall = () =>
        {
            // The bundle file name is the enum value plus ".unity3d" and the asset inside it has
            // the enum's name.
            LoadResourceManager.Instance.LoadObject(GameUIType.zhiliaoyiqi + ".unity3d", GameUIType.zhiliaoyiqi.ToString(), (gu) =>
            {
                gu.transform.localPosition = Vector3.zero;
                gu.transform.localScale = Vector3.one;
                DataManager.I.currData.ResetAllHpAndPP();
				StartCoroutine(RemoveZhiliaoyiqi(gu));
            });
        };

        Action noCall = () =>
        {
            GameUIControl.Instance.AllowControl();
        };

        UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k8296"), okCall, noCall);

        // HP and PP are also reset here, right after the box is shown and before any answer,
        // whenever save data exists.
        GameData gd = DataManager.I != null ? DataManager.I.currData : null;
        if (gd == null)
            return;

        gd.ResetAllHpAndPP();
    }

    /// <summary>
    /// Handles a door transfer on event 6: it needs no battle, no transfer in progress, move layer
    /// 9 and a transfer point at the player's tile. Returns true when a transfer started or was
    /// refused with a step back.
    /// </summary>
    public bool CheckNodeTransfer(int eventID, bool leaveActivate)
    {
        if (eventID != 6)
        {
            return false;
        }

        if (BattleMgr.Instance.battling)
        {
            return false;
        }

        PlayerControl player = PlayerControl.Instance;
        if (player.bTransfer)
        {
            return false;
        }

        if (player.inLayer != 9)
        {
            return false;
        }

        TransferPoint tp = tranMar.GetTPByPoint(player.tX, player.tY);
        if (tp == null)
        {
            return false;
        }

        // Points with reachActive fire on arrival (leaveActivate false); the others fire only when
        // leaving (leaveActivate true) and facing their leave direction.
        if (tp.reachActive && leaveActivate)
        {
            return false;
        }
        else if (!tp.reachActive && !leaveActivate)
        {
            return false;
        }

        if (tp.reachActive || tp.mLeaveDir == player.roleDir)
        {
            if (!AllowChangeArea(tp.correlationPoint.gameArea))
            {
                // Refused area: step 0 shows the notice without moving, and true is still returned
                // so the caller treats the event as handled.
                ControlLevel(0);
                return true;
            }

            // bTransfer blocks new transfers until TransferEnd clears it, and the closures below
            // share x, y and door across the whole chain.
            player.bTransfer = true;
            int x = 0, y = 0;
            DoorControl door = null;

            // Last step: hides the load mask, ends the transfer and checks the task event at the
            // player's new tile on layer 10.
            Action TransferEnd = () =>
            {
                uiControl.ShowLoadMask(false);
                player.bTransfer = false;
                CheckTaskEventData(GetNodeEvent(player.tX, player.tY, 10));
            };

            // Runs after the entry door opens: sound, load mask and fade in, then the area switch
            // while the screen is covered.
            Action TransferStart = () =>
            {
                ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.SwitchScene);
                uiControl.ShowLoadMask(true);
                areaTran.Play(TranTexType.Accsee, true, () =>
                {
                    TransferPoint tpv = tp.correlationPoint;

                    tranMar.SetArea(tpv);

                    // Points marked as a quick return position record this destination as the fast
                    // travel return point.
                    if (tpv.isQuickReturnPos)
                    {
                        FastTravelPoint pv = CreateFastTravelPoint(tpv);
                        DataManager.I.currData.quickRetuenPos = pv;
                    }

                    MapPoint rt = tpv.GetEnterPos();
                    player.SetRolePoint(rt.x, rt.y);
                    player.SetDirection(tpv.mEnterDir);

                    // Fades the screen back out, then plays the exit door closing if there is one,
                    // before TransferEnd.
                    Action HandleDoorEnd = () =>
                    {
                        areaTran.Play(TranTexType.Accsee, false, () =>
                        {
                            areaTran.ShowPanel(false);

                            if (door != null)
                            {
                                door.Play(false, false, () =>
                                {
                                    TransferEnd();
                                });
                            }
                            else
                            {
                                TransferEnd();
                            }
                        });
                    };
                    // Closes the entry door, finds the door behind the player at the destination
                    // and opens it, then hands control to changeAreacb with the old and new area,
                    // or goes straight to HandleDoorEnd.
                    Action HandleDoor = () =>
                    {
                        if (door != null)
                        {
                            door.CloseDoor();
                        }
                        player.GetBackPoint(out x, out y);
                        door = DoorManager.Instance.GetDoorCtrlInPoint(x, y);
                        if (door != null)
                        {
                            door.OpenDoor();
                        }

                        if (changeAreacb != null)
                        {
                            changeAreacb(tp.gameArea, tpv.gameArea, HandleDoorEnd);
                        }
                        else
                        {
                            HandleDoorEnd();
                        }
                    };

                    // Objects and NPCs are rebuilt only when the game area changes; within one
                    // area the door steps run at once.
                    if (tpv.gameArea != tp.gameArea)
                    {
                        DestroyAreaMutObj(tp.mapArea, tp.gameArea);
                        roleMar.DestroyAreaNPC(tp.mapArea, tp.gameArea);
                        if (player.henchman != null)
                        {
                            player.henchman.ApproachRole(player);
                        }

                        // HandleDoor waits for the NPC load only; the object load runs alongside
                        // it.
                        LoadAreaMutObj(tpv.mapArea, tpv.gameArea, () => { });
                        roleMar.LoadAreaNPC(tpv.mapArea, tpv.gameArea, () =>
                        {
                            HandleDoor();
                        });
                    }
                    else
                    {
                        HandleDoor();
                    }
                });
            };

            // The door in front of the player plays its opening first, and the transfer starts
            // only when it ends.
            player.GetForwardPoint(out x, out y);
            door = DoorManager.Instance.GetDoorCtrlInPoint(x, y);

            areaTran.ShowPanel(true);
            if (door != null)
            {
                door.Play(true, true, () =>
                {
                    TransferStart();
                });
            }
            else
            {
                TransferStart();
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Handles a map transfer on event 19 with the same entry rules as CheckNodeTransfer, but it
    /// saves the game, loads another map behind a loading bar and finishes through FinishLoadPlay.
    /// </summary>
    public bool CheckNodeTransferX(int eventID, bool leaveActivate)
    {
        if (eventID != 19)
        {
            return false;
        }

        if (BattleMgr.Instance.battling)
        {
            return false;
        }

        PlayerControl player = PlayerControl.Instance;
        if (player.bTransfer)
        {
            return false;
        }

        if (player.inLayer != 9)
        {
            return false;
        }

        TransferPointX tp = tranMar.GetTPByPointX(player.tX, player.tY);
        if (tp == null)
        {
            return false;
        }

        if (tp.reachActive && leaveActivate)
        {
            return false;
        }
        else if (!tp.reachActive && !leaveActivate)
        {
            return false;
        }

        if (tp.reachActive || tp.mLeaveDir == player.roleDir)
        {
            if (!AllowChangeArea(tp.correlationPointX.gameArea))
            {
                ControlLevel(0);
                return true;
            }

            player.bTransfer = true;
            uiControl.NotAllowControl();
            areaTran.ShowPanel(true);

            ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.SwitchScene);

            uiControl.ShowLoadMask(true);
            areaTran.Play(TranTexType.Accsee, true, () =>
            {
                uiControl.ShowLoading(true);
                areaTran.ShowPanel(false);

                // The save runs before anything is torn down, so the stored state belongs to the
                // area being left.
                DataManager.I.TrySaveGameData(() =>
                {
                    DestroyAreaMutObj();
                    roleMar.DestroyCurrAreaNPC();

                    TransferPointX tpv = tp.correlationPointX;
                    // A TransferPointX is passed where a TransferPoint is expected, so SetArea and
                    // CreateFastTravelPoint read it as one.
                    tranMar.SetArea(tpv);

                    if (tpv.isQuickReturnPos)
                    {
                        FastTravelPoint pv = CreateFastTravelPoint(tpv);
                        DataManager.I.currData.quickRetuenPos = pv;
                    }

                    // The loading bar is set to one third before the map load, two thirds after it
                    // and full once NPCs are loaded and the player is placed.
                    uiControl.PlayLoading(0.33f);

                    LoadResourceManager.Instance.LoadMapByAName(tpv.mapArea, () =>
                    {
                        uiControl.PlayLoading(0.66f);
                        LoadAreaMutObj(tpv.mapArea, tpv.gameArea, () => { });
                        roleMar.LoadAreaNPC(tpv.mapArea, tpv.gameArea, () =>
                        {
                            MapPoint rt = tpv.GetEnterPos();
                            player.SetRolePoint(rt.x, rt.y);
                            player.SetDirection(tpv.mEnterDir);

                            uiControl.PlayLoading(1f);

                            // The hook gets the areas of both points and must call its callback,
                            // or FinishLoadPlay never starts and input stays locked.
                            if (changeAreacb != null)
                            {
                                changeAreacb(tp.gameArea, tpv.gameArea, () =>
                                {
                                    StartCoroutine(FinishLoadPlay());
                                });
                            }
                            else
                            {
                                StartCoroutine(FinishLoadPlay());
                            }
                        });
                    });
                });
            });

            return true;
        }

        return false;
    }

    /// <summary>
    /// Waits for the loading bar animation and one more tenth of a second, swaps the loading screen
    /// for the transition panel, returns input and fades out, then ends the transfer and checks the
    /// task event at the player's tile.
    /// </summary>
    private IEnumerator FinishLoadPlay()
    {
        while (uiControl.IsLdPlaying)
        {
            yield return null;
        }
        yield return new WaitForSeconds(.1f);

        PlayerControl player = PlayerControl.Instance;

        areaTran.ShowPanel(true);
        uiControl.ShowLoading(false);

        uiControl.AllowControl();
        areaTran.Play(TranTexType.Accsee, false, () =>
        {
            uiControl.ShowLoadMask(false);
            player.bTransfer = false;
            areaTran.ShowPanel(false);
            CheckTaskEventData(GetNodeEvent(player.tX, player.tY, 10));
        });
    }

    /// <summary>
    /// Builds a fast travel point from the first entry of mapPosList, facing down; mapPosList must
    /// hold at least one position.
    /// </summary>
    private FastTravelPoint CreateFastTravelPoint(TransferPoint tp)
    {
        FastTravelPoint ftp = new FastTravelPoint();
        ftp.mapArea = tp.mapArea;
        ftp.gameArea = tp.gameArea;
        ftp.roleDir = RoleDir.down;

        MapPoint mp = tp.mapPosList[0];
        ftp.x = mp.x;
        ftp.y = mp.y;

        return ftp;
    }

    /// <summary>
    /// Flies the player to a fast travel point: handle runs once the screen is covered, and the map
    /// asset is loaded first only when the target map differs from the current one.
    /// </summary>
    public void FastTravel(FastTravelPoint ftp, Action handle, Action fl)
    {
        Panel_Main.Instance.HideMenuQuick(false);
        uiControl.NotAllowControl();
        areaTran.ShowPanel(true);
        areaTran.Play(TranTexType.Fly, true, () =>
        {
            if (handle != null)
            {
                handle();
            }

            if (ftp.mapArea == tranMar.currMapArea)
            {
                FastTravelFinish(ftp, fl);
            }
            else
            {
                LoadResourceManager.Instance.LoadMapByAName(ftp.mapArea, () =>
                {
                    FastTravelFinish(ftp, fl);
                });
            }
        });
    }

    /// <summary>
    /// Resets the player to a standing, non-swimming state on move layer 9 at the target, then
    /// fades out, returns input and calls fl last.
    /// </summary>
    void FastTravelFinish(FastTravelPoint ftp, Action fl)
    {
        PlayerControl player = PlayerControl.Instance;
        player.ChangeMoveLayer(9);
        player.SetRolePoint(ftp.x, ftp.y);
        player.SetDirection(ftp.roleDir);
        player.ChangePlayState(PlayState.idle);
        player.bSwim = false;
        Panel_Control.Instance.ResetRunBtn(false);
        Action hdfl = () =>
         {
             areaTran.Play(TranTexType.Fly, false, () =>
             {
                 areaTran.ShowPanel(false);
                 uiControl.AllowControl();

                 if (fl != null)
                 {
                     fl();
                 }
             });
         };

        // Within one game area only the area is set again; otherwise objects and NPCs are swapped
        // and the fade waits for the NPC load.
        if (ftp.gameArea == tranMar.currGameArea)
        {
            tranMar.SetArea(ftp.mapArea, ftp.gameArea);
            hdfl();
        }
        else
        {
            DestroyAreaMutObj();
            RoleManager.Instance.DestroyCurrAreaNPC();

            tranMar.SetArea(ftp.mapArea, ftp.gameArea);

            LoadAreaMutObj(ftp.mapArea, ftp.gameArea, () => { });
            RoleManager.Instance.LoadAreaNPC(ftp.mapArea, ftp.gameArea, () =>
            {
                hdfl();
            });
        }

       
    }

    #endregion

    #region ---------SwitchMove--------------
    /// <summary>
    /// Result codes: 2 means the tile is not a jump tile or the player is off layer 9, 1 means the
    /// jump is allowed and x or y moved one tile in the jump direction, 0 means the jump tile was
    /// faced the wrong way. For example event 51 facing up at (5, 7) sets y to 8 and returns 1.
    /// </summary>
    public int CheckJumpInPoint(RoleDir roleDir, int eventID, ref int x, ref int y)
    {
        if (PlayerControl.Instance.inLayer != 9)
        {
            return 2;
        }

        if (eventID < 51 || eventID > 54)
        {
            return 2;
        }

        switch (eventID)
        {
            case 51:
                if (roleDir == RoleDir.up)
                {
                    y = y + 1;
                    return 1;
                }
                else
                {
                    return 0;
                }
            case 52:
                if (roleDir == RoleDir.down)
                {
                    y = y - 1;
                    return 1;
                }
                else
                {
                    return 0;
                }
            case 53:
                if (roleDir == RoleDir.left)
                {
                    x = x - 1;
                    return 1;
                }
                else
                {
                    return 0;
                }
            case 54:
                if (roleDir == RoleDir.right)
                {
                    x = x + 1;
                    return 1;
                }
                else
                {
                    return 0;
                }
            default:
                return 2;
        }
    }

    /// <summary>
    /// Layer 8 events 59 to 62 shift the coordinate one tile: 59 adds one to y, 60 subtracts one
    /// from y, 61 subtracts one from x and 62 adds one to x; other tiles leave it unchanged.
    /// </summary>
    public void CheckOffset(ref int x, ref int y)
    {
        switch (GetNodeEvent(x, y, 8))
        {
            case 59:
                y = y + 1;
                break;
            case 60:
                y = y - 1;
                break;
            case 61:
                x = x - 1;
                break;
            case 62:
                x = x + 1;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Result codes: 2 means not handled (off layer 9, an id other than 25 or 26, or no change
    /// needed), 1 means the swim state changed, 0 means a step onto event 26 without swim
    /// permission.
    /// </summary>
    public int SwitchMoveCheck(int eventID)
    {
        if (PlayerControl.Instance.inLayer != 9)
        {
            return 2;
        }

        if (eventID < 25 || eventID > 26)
        {
            return 2;
        }

        PlayerControl player = PlayerControl.Instance;
        // Event 25 only ends swimming; a player who is not swimming gets 2.
        if (eventID == 25)
        {
            if (player.bSwim)
            {
                player.bSwim = false;
                player.ChangePlayState(PlayState.idle);
                return 1;
            }

            return 2;
        }

        if (eventID == 26)
        {
            if (player.bSwim)
            {
                return 2;
            }

            // The permission is spent on use, so each entry into swimming needs a new grant from
            // AskWaterToSwim or WalkToSwim.
            if (bAllowSwim)
            {
                bAllowSwim = false;
                player.bSwim = true;
                return 1;
            }

            return 0;
        }

        return 2;
    }

    /// <summary>
    /// Fishing is allowed when the player is not swimming, stands on a layer 7 event 25 tile or a
    /// layer 11 event 3 tile, and faces a tile whose layer 7 event is 26. A player with no facing
    /// cannot fish.
    /// </summary>
    public bool AllowFishingAction()
    {
        PlayerControl player = PlayerControl.Instance;

        if (player.bSwim)
        {
            return false;
        }

        int x = player.tX;
        int y = player.tY;
        bool bLastInWater = false;

        if (GetNodeEvent(x, y, 7) == 25)
        {
            bLastInWater = true;
        }
        else if (GetNodeEvent(x, y, 11) == 3)
        {
            bLastInWater = true;
        }

        if (bLastInWater)
        {
            // Facing up adds one to y and facing down subtracts one, matching the y direction used
            // by HandlePushStone.
            switch (player.roleDir)
            {
                case RoleDir.nullDir:
                    return false;
                case RoleDir.left:
                    x--;
                    break;
                case RoleDir.right:
                    x++;
                    break;
                case RoleDir.up:
                    y++;
                    break;
                case RoleDir.down:
                    y--;
                    break;
            }

            return GetNodeEvent(x, y, 7) == 26;
        }

        return false;
    }

    /// <summary>
    /// Offers to start swimming when the tile at (x, y) has layer 7 event 26 and the player is not
    /// swimming; item 3048 is needed, otherwise a notice is shown.
    /// </summary>
    public void AskWaterToSwim(int x, int y)
    {
        int water = GetNodeEvent(x, y, 7);
        if (water == 26)
        {
            PlayerControl player = PlayerControl.Instance;

            if (!player.bSwim)
            {
                if(DataManager.I.currData.HasItem(3048))
                {
                    UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111003"), () =>
                    {
                        ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.SpecialDiving);
                        uiControl.PlayMutAnim(MutAnimType.Surf, () =>
                        {
                            // The permission is granted just before the forced one-tile step, so
                            // SwitchMoveCheck lets that step enter the water; the swim state is
                            // set when the step ends.
                            bAllowSwim = true;

                            MoveCtrlNode node = new MoveCtrlNode();
                            node.moveDatas.Add(new MoveCtrlData(player.roleDir, 1));
                            uiControl.NotAllowControl();
                            player.StartMove(node, () =>
                            {
                                player.ChangePlayState(PlayState.swim);
                                uiControl.AllowControl();
                            });
                        });
                    }, () =>
                    {
                    });
                }
                else
                {
                    UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111013"), () =>
                    {
                    });
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when the player walks onto event 26 without item 3048, after showing the
    /// notice; with the item it grants swim permission and a one-shot move callback that switches
    /// to swimming, and returns false.
    /// </summary>
    public bool WalkToSwim(int eventID)
    {
        if (PlayerControl.Instance.inLayer != 9)
        {
            return false;
        }

        if (eventID == 26)
        {
            PlayerControl player = PlayerControl.Instance;

            if (!player.bSwim)
            {
                if(DataManager.I.currData.HasItem(3048))
                {
                    bAllowSwim = true;

                    // The callback clears itself so only the move that enters the water changes
                    // the play state.
                    player.moveFinish = () =>
                    {
                        player.ChangePlayState(PlayState.swim);
                        player.moveFinish = null;
                    };
                }
                else
                {
                    UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111013"), () =>
                    {
                    });

                    return true;
                }
            }
        }

        return false;
    }
    #endregion

    #region ---------Other Event Nodes-------------
    /// <summary>
    /// Sends the player to the nearest born point through a chain of callbacks, written here in
    /// reverse of the order they run: fade in, tear down, load map if needed, set area, load NPCs,
    /// load objects, place player, fade out, restore state. With no born point only input is
    /// returned.
    /// </summary>
    public void ForceToBornPoint(Action callback = null)
    {
        BornPoint p = BornPointMgr.Instance.GetNearest();
        GameUIControl.Instance.NotAllowControl();
        if (p != null)
        {
            goingToBornPoint = true;
            AreaTransition at = AreaTransition.Instance;
            TransferManager tMgr = TransferManager.Instance;
            RoleManager rMgr = RoleManager.Instance;
            MapAreaType curMap = tMgr.currMapArea, toMap = p.map;
            GameAreaType curArea = tMgr.currGameArea, toArea = p.area;
            PlayerControl player = PlayerControl.Instance;
            // Final step: the caller's callback runs first, then HP and PP are restored, input is
            // returned, the main menu is folded, the panel is hidden and swimming and the run
            // button are reset.
            Action fadeOutEnd = () => 
            {
                if (callback != null)
                    callback();

                DataManager.I.currData.ResetAllHpAndPP();
                
                GameUIControl.Instance.AllowControl();

                if (Panel_Main.Instance != null)
                {
                    Panel_Main.Instance.TryFolding(true);
                }

                at.ShowPanel(false);
                if (Panel_Control.Instance != null)
                {
                    Panel_Control.Instance.ResetRunBtn(false);
                }
                player.bSwim = false;
                goingToBornPoint = false;
            };
            Action setPlayerPos = () =>
            {
                player.SetDirection(RoleDir.down);
                player.ChangeMoveLayer(9);
                player.SetRolePoint(p.x, p.y);
                player.ChangePlayState(PlayState.idle);
                if (player.henchman != null)
                {
                    player.henchman.ApproachRole(player);
                }
                at.Play(TranTexType.Accsee, false, fadeOutEnd);
            };
            Action loadNPCEnd = () =>
            {
                LoadAreaMutObj(toMap, toArea, setPlayerPos);
            };
            Action loadMapEnd = () =>
            {
                tMgr.SetArea(toMap, toArea);
                rMgr.LoadAreaNPC(toMap, toArea, loadNPCEnd);
            };
            // Runs while the screen is covered; the map asset is loaded only when the born point
            // is on another map.
            Action fadeInEnd = () =>
            {
                rMgr.DestroyAreaNPC(curMap, curArea);
                DestroyAreaMutObj(curMap, curArea);
                if (curMap == toMap)
                    loadMapEnd();
                else
                    LoadResourceManager.Instance.LoadMapByAName(toMap, loadMapEnd);
            };

            at.ShowPanel(true);
            at.Play(TranTexType.Accsee, true, fadeInEnd);
        }
        else
        {
            Debug.LogWarning("[Error] find nearest born point failed...");
            GameUIControl.Instance.AllowControl();
        }
    }

    /// <summary>
    /// Rolls a wild encounter for the current game area. The rare odds are tested on a 0..100 scale
    /// and, when they pass, stay in use; otherwise the normal odds are used. The roll then compares
    /// Random.value (0..1) with those odds.
    /// </summary>
    public void CheckAreaBattle(int fcType, FightSceneType st)
    {
        GameAreaType gArea = TransferManager.Instance.currGameArea;
        PokemonMgr pMgr = PokemonMgr.Instance;
        isTrueWeek = pMgr.IsCurrentWeek(gArea, date);
        float odds = pMgr.GetOddsInArea(gArea, true);
        // Worked example: rare odds 5 pass when Random.value times 100 is at most 5; odds stays 5
        // and the later test roll <= 5 then passes for any roll. rare is only set when the week
        // check also passed.
        if (odds >= UnityEngine.Random.value * 100)
        {
            if (isTrueWeek)
            {
                rare = true;
            }
        }
        else
        {
            odds = pMgr.GetOddsInArea(gArea);
        }
        float roll = UnityEngine.Random.value;
        if (odds > 0 && roll <= odds)
        {
            int aiID = 0;
            aiID = pMgr.GetPokemonAIInArea(gArea, rare, fcType);
            // A battle starts only when the chosen AI id has settings; the self player is added
            // before the AI player.
            if (pMgr.GetPokemonAISettings(aiID) != null)
            {
                BattleMgr bMgr = BattleMgr.Instance;
                bMgr.AddPlayer(BattlePlayer.GenerateSelfPlayer());
                bMgr.AddPlayer(BattlePlayer.GenerateAIPlayer(new List<int>() { aiID }, rare));
                bMgr.StartBattle(BattleMode.FieldMonster, st);
            }
        }
    }

    /// <summary>
    /// Layer 8 event 63 only shows a notice.
    /// </summary>
    public void LanSysOpen(int x, int y)
    {
        int eventID = GetNodeEvent(x, y, 8);
        if (eventID == 63)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k500015"), null);
        }
    }

    /// <summary>
    /// Layer 8 events 90, 91 and 92 each need their own item (3919, 3917, 3918); with it the
    /// confirm button plays a sound, without it a different notice is shown.
    /// </summary>
    public void PlayerInteractiveEvent(int x, int y)
    {
        int eventID = GetNodeEvent(x, y, 8);
        if (eventID == 90)
        {
            if (DataManager.I.currData.HasItem(3919))
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111027"), () =>
                {
                    ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.PanYan);
                });
            }
            else
            { 
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111026"));
            }
        }
        else if (eventID == 91)
        {
            if (DataManager.I.currData.HasItem(3917))
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111029"), 
                    () =>
                    {
                        ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.QianShui);
                    });
                
            }
            else
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111028"));
            }
        }
        else if (eventID == 92)
        {
            if (DataManager.I.currData.HasItem(3918))
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111031"),
                    () =>
                    {
                        ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.PanPu);
                    });
              
            }
            else
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k111030"));
            }
        }
    }

    /// <summary>
    /// Layer 8 events 50, 51 and 52 open one mini game panel each; other tiles do nothing.
    /// </summary>
    public void GameCenterPlay(int x, int y)
    {
        int eventID = GetNodeEvent(x, y, 8);
        if (eventID == 50)
        {//老虎机
            OpenGame(GameUIType.Panel_SlotMachine);
        }
        else if (eventID == 51)
        {//五球
            OpenGame(GameUIType.Panel_FiveColorBead);
        }
        else if (eventID == 52)
        {//掘地
            OpenGame(GameUIType.Panel_DigTheChest);
        }
    }

    /// <summary>
    /// Shows the money panel once the game panel has loaded.
    /// </summary>
    void OpenGame(GameUIType type)
    {
        GameUIControl.Instance.LoadUINP(type, (gu) =>
        {
            UISingleton<Panel_Money>.Instance.Show(true);
        });
    }

    /// <summary>
    /// Layer 8 event 64 opens the store through UIDialogMenu's static delegate, when one is set.
    /// </summary>
    public void OpenPokeStore(int x, int y)
    {
        int eventID = GetNodeEvent(x, y, 8);
        if (eventID == 64)
        {
            if (UIDialogMenu.openFunctionUI != null)
            {
                UIDialogMenu.openFunctionUI(FunctionUIs.PokeStore);
            }
        }
    }

    /// <summary>
    /// Each event from 66 to 74 opens one challenge panel when the save flag checked in its case is
    /// set, and otherwise shows a notice; event 68 has no condition and event 71 opens a dialog
    /// instead of a notice.
    /// </summary>
    public void CelestialMonsterChallange(int x, int y)
    {
        int eventID = GetNodeEvent(x, y, 8);
		GameData game = DataManager.I.currData;
        switch (eventID)
        {
			case 66:
				if (game.isChallangeSoilCelestialMonster) 
				{
					LoadCelestialMonsterChallangeUI("Fire");
				}
				else
				{
					UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k600080"));
				}
				break;
            case 67:
                if (game.isChallangeWoodCelestialMonster)
                {
                    LoadCelestialMonsterChallangeUI("Water");
                }
                else
                {
				    UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k6077"));
                }
                break;
			case 68:
				LoadCelestialMonsterChallangeUI("Wood");
				break;
            case 69:
                if(game.isChallangeWaterCelestialMonster)
				{
					LoadCelestialMonsterChallangeUI("Wind");
				}
				else
				{
					UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k6078"));
				}
                break;
			case 70:
				if (game.isChallangeWaterCelestialMonster)
				{
					LoadCelestialMonsterChallangeUI("Machine");
				}
				else
				{
					UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k600078"));
				}
				break;
            case 71:
                if (game.canChallangeThunderCelestialMonster)
                {
                    LoadCelestialMonsterChallangeUI("Thunder");
                }
                else
                {
                    UIDialogMenu.Instance.Open(40345);
                }
                break;
            case 73:
			if (game.isChallangeWoodCelestialMonster)
			{
				LoadCelestialMonsterChallangeUI("Soil");
			}
			else
			{
				UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k6077"));
			}
                break;
            case 74:
                // The seven ids are passed to IsHavePkms, and its result alone decides between the
                // challenge and the notice.
                int[] pkms = new int[7] { 10070, 10071, 10072, 10073, 10089, 10108, 10127 };
                if (game.IsHavePkms(pkms))
                {
                    LoadCelestialMonsterChallangeUI("Wrestle");
                }
                else
                {
                    UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k21636"));
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Loads the challenge panel, then waits until its static Instance exists before initialising
    /// it with type, because the load callback can run before Instance is assigned.
    /// </summary>
    public static void LoadCelestialMonsterChallangeUI(string type)
    {
        var findUI = new Func<bool>(() =>
        {
            return Panel_CelestialMonstersChallange.Instance != null;
        });

        var findUIEnd = new Action(() =>
        {
            Panel_CelestialMonstersChallange.Instance.InitChallangePanel(type);
        });

        var callback = new Action<GameObject>((go) =>
        {
            LogicHelper.WaitUntil(findUI, findUIEnd);
        });

        GameUIControl.Instance.LoadUINP(GameUIType.Panel_CelestialMonstersChallange, callback);
    }

    /// <summary>
    /// Layer 8 event 208 loads the compositing panel and locks input once it has loaded.
    /// </summary>
    public void OpenCompositionPokemonPanel(int x, int y)
    {
        int eventID = GetNodeEvent(x, y, 8);
        if (eventID == 208)
        {
            GameUIControl.Instance.LoadUINP(GameUIType.Panel_pokemonCompositing, (go) =>
            {
                GameUIControl.Instance.NotAllowControl();
            });
        }
    }

    /// <summary>
    /// Layer 8 event 82 hands the tap to FruitLandMgr; other tiles do nothing.
    /// </summary>
    public void ClickFruitTreeOrLand(int x, int y)
    {
        int eventId = GetNodeEvent(x, y, 8);
        if (eventId != 82)
        {
            return;
        }

        FruitLandMgr.TryClickFruitLand();

    }

    public void OpenSuperEvolutionPanel(int x, int y)
    {
        int eventID = GetNodeEvent(x, y, 8);
        // Layer 8 event 209 opens the panel only when at least one pokemon can super evolve.
        if (eventID == 209)
        {//开启超级进化台
            if (CountSuperEvolution() > 0)
            {
                GameUIControl.Instance.LoadUINP(GameUIType.Panel_SuperEvolution, (go) =>
                {
                    GameUIControl.Instance.NotAllowControl();
                });
            }
            else
            {
                //没有可超级进化的精灵
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k900034"));
            }
        }
    }

    /// <summary>
    /// Counts the list returned by SuperEvolutionDataManager; OpenSuperEvolutionPanel opens the
    /// panel only when this is above zero.
    /// </summary>
    public int CountSuperEvolution()
    {
        return SuperEvolutionDataManager.GetSuperEvolvablePkms().Count;
    }

    /// <summary>
    /// Writes a fixed home position, map, area, facing, move layer 9 and idle state into the given
    /// save data; it does not move the live player or load anything.
    /// </summary>
    public static void LetPlayerGoHome(GameData gd)
    {
        gd.mapType = MapAreaType.TM_TEST;
        gd.areaType = GameAreaType.TEST_T1_H4_L2;

        gd.x = 134;
        gd.y = 12;

        gd.direction = RoleDir.down;
        gd.inLayer = 9;
        gd.playState = PlayState.idle;
    }

    #endregion
}
