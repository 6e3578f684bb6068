/*
 * Moves the player one map tile per step and runs what the map says about the tiles the player
 * leaves, enters and faces. LoadSave runs one frame after Start and again after a load. It blocks
 * control, rebuilds the map, area, layer, play state, position, objects, NPCs and follower from
 * the current save, then sets ready. From then on, RecordPosition writes every change of tile,
 * direction, layer, play state or area back into the save. Move tests the target through CanEnter
 * and runs the Step coroutine, which ends in Arrive's tile events; Ask handles the tile ahead.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The player: moves tile by tile on input while control is allowed, and asks the map what each step does.
/// At start it loads the saved map, area, NPCs and map objects and stands at the save's place.
/// </summary>
public class PlayerControl : RoleBase
{
    /// <summary>
    /// Seconds per tile; a step lasts this long times the number of tiles it covers.
    /// </summary>
    private const float WalkSecPerTile = 0.25f;
    private const float RunSecPerTile = 0.125f;
    private const float BicycleSecPerTile = 0.1f;

    public static PlayerControl Instance;

    public bool bRun;
    public bool bSwim;
    public bool bPushing;
    public bool bTransfer;
    public bool bBicycle;
    public Action moveFinish;

    /// <summary>
    /// The follower NPC, which moves onto the tile the player leaves on each step.
    /// </summary>
    public NPCBase henchman { get; private set; }

    public PlayState playState { get; private set; }

    /// <summary>
    /// False while LoadSave runs; it blocks input and keeps RecordPosition from writing to the
    /// save.
    /// </summary>
    public bool ready { get; private set; }

    void Awake()
    {
        Instance = this;
        // Records the position on each MOE_SET_AREA event, so the save follows area changes.
        EventManager.AddEventListener("MOE_SET_AREA", OnSetArea);
    }

    void OnDestroy()
    {
        EventManager.RemoveEventListener("MOE_SET_AREA", OnSetArea);
        // The static reference is cleared only if it still points at this object.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    IEnumerator Start()
    {
        // the scene's managers start first
        yield return null;
        LoadSave();
    }

    public void LoadSave()
    {
        // With ready false, the setters called below do not record. Otherwise ChangeMoveLayer,
        // which runs before SetRolePoint, would write the old tile into gd.x and gd.y before they
        // are read.
        ready = false;
        if (henchman != null)
        {
            // The old follower is destroyed; a new one is made from the save once the NPCs are
            // loaded.
            Destroy(henchman.gameObject);
            henchman = null;
        }
        GameData gd = DataManager.I.currData;
        // Control stays blocked until the NPCs are loaded and ready is set.
        GameUIControl.Instance.NotAllowControl();
        LoadResourceManager.Instance.LoadMapByAName(gd.mapType, () =>
        {
            TransferManager.Instance.SetArea(gd.mapType, gd.areaType);
            ChangeMoveLayer(gd.inLayer);
            ChangePlayState(gd.playState);
            bSwim = gd.playState == PlayState.swim;
            SetRolePoint(gd.x, gd.y);
            SetDirection(gd.direction);

            MapManager.Instance.mutLoadSave = true;
            MapManager.Instance.LoadAreaMutObj(gd.mapType, gd.areaType, null);
            RoleManager.Instance.LoadAreaNPC(gd.mapType, gd.areaType, () =>
            {
                if (gd.henchmanData != null)
                {
                    SetHenchman(RoleManager.Instance.CreateNPC(gd.henchmanData.key, gd.areaType));
                }
                // ready is set before RecordPosition, so this first record goes through.
                ready = true;
                RecordPosition();
                GameUIControl.Instance.AllowControl();
            });
        });
    }

    private void OnSetArea(object sender, InfoEventArgs args)
    {
        RecordPosition();
    }

    private void RecordPosition()
    {
        if (!ready)
        {
            return;
        }
        GameData gd = DataManager.I.currData;
        gd.mapType = TransferManager.Instance.currMapArea;
        gd.areaType = TransferManager.Instance.currGameArea;
        gd.x = tX;
        gd.y = tY;
        gd.direction = roleDir;
        gd.inLayer = inLayer;
        gd.playState = playState;
    }

    #region ---------input---------
    /// <summary>
    /// Returns whether a step started. The direction is set even when the step is refused, so a
    /// blocked press still turns the player.
    /// </summary>
    public bool Move(RoleDir dir)
    {
        if (!ready || moving || bTransfer || bPushing || !GameUIControl.Instance.allowControl)
        {
            return false;
        }

        MapManager map = MapManager.Instance;
        SetDirection(dir);

        int here = map.GetNodeEvent(tX, tY, 9);
        // If the event under the player passes either transfer check, the press only turns the
        // player.
        if (map.CheckNodeTransfer(here, true) || map.CheckNodeTransferX(here, true))
        {
            return false;
        }

        int x, y;
        GetForwardPoint(out x, out y);
        if (!CanEnter(ref x, ref y))
        {
            return false;
        }

        StartCoroutine(Step(x, y));
        return true;
    }

    /// <summary>
    /// x and y are passed by ref because CheckJumpInPoint may move the target, and every later
    /// check uses the moved tile. The checks run in order, and the first failure refuses the step.
    /// </summary>
    private bool CanEnter(ref int x, ref int y)
    {
        MapManager map = MapManager.Instance;
        if (!map.MoveAbleInBridge(map.GetNodeEvent(tX, tY, 12)))
        {
            return false;
        }
        if (map.CheckJumpInPoint(roleDir, map.GetNodeEvent(x, y, 11), ref x, ref y) == 0)
        {
            return false;
        }
        if (!map.CheckNodePass(x, y))
        {
            return false;
        }

        // This one event value is reused by the swim test, WalkToSwim and SwitchMoveCheck below.
        int water = map.GetNodeEvent(x, y, 7);
        if (bSwim && water != 25 && water != 26)
        {
            // a swimmer leaves the water on its shore tiles
            return false;
        }
        if (RoleManager.Instance.CheckRoleCollision(x, y))
        {
            return false;
        }
        if (map.CheckMutObjCollision(x, y, true))
        {
            return false;
        }
        if (map.WalkToSwim(water))
        {
            return false;
        }
        // This is the last test; a zero from SwitchMoveCheck refuses the step.
        return map.SwitchMoveCheck(water) != 0;
    }

    private IEnumerator Step(int x, int y)
    {
        moving = true;
        // The count of tiles covers jumps: running over 2 tiles takes 0.125 × 2 = 0.25 s.
        float seconds = SecPerTile() * (Mathf.Abs(x - tX) + Mathf.Abs(y - tY));
        if (henchman != null)
        {
            // The follower moves to the tile being left, over the same time.
            henchman.Follow(tX, tY, seconds);
        }
        yield return StepTo(x, y, seconds);
        // moving is cleared and the position recorded before Arrive runs the tile events.
        moving = false;
        RecordPosition();
        Arrive();
    }

    private float SecPerTile()
    {
        if (bBicycle)
        {
            return BicycleSecPerTile;
        }
        // The bicycle takes priority over running, and running is ignored while swimming, so bRun
        // in the water still gives 0.25 s per tile.
        return bRun && !bSwim ? RunSecPerTile : WalkSecPerTile;
    }

    private void Arrive()
    {
        MapManager map = MapManager.Instance;
        // moveFinish runs before any tile event, including a transfer.
        Action finish = moveFinish;
        if (finish != null)
        {
            finish();
        }

        int ev = map.GetNodeEvent(tX, tY, 9);
        map.SetUpBridgeTilesLayer(ev);
        map.PassCheck(ev);
        map.CheckMutObjTrigger(tX, tY);
        map.DoorplateInForWard(ev);
        map.OpenLevel(ev);
        // A transfer or a task event ends the step here, so no effect or encounter follows.
        if (map.CheckNodeTransfer(ev, false) || map.CheckNodeTransferX(ev, false))
        {
            return;
        }
        if (map.CheckTaskEventData(map.GetNodeEvent(tX, tY, 10)))
        {
            return;
        }

        GameData gd = DataManager.I.currData;
        int ground = map.GetNodeEvent(tX, tY, 11);
        map.PlayFCEffect(ground, this);
        map.HandleToFight(ground, false, false, gd);
        // Counts down by one for each step that reaches the encounter check, stopping at 0.
        if (gd.noEncountCount > 0)
        {
            gd.noEncountCount--;
        }
    }

    public void Ask()
    {
        if (!ready || moving || bTransfer || !GameUIControl.Instance.allowControl)
        {
            return;
        }

        MapManager map = MapManager.Instance;
        int x, y;
        GetForwardPoint(out x, out y);
        // NPCs are looked up at the offset-adjusted tile, while the other interactions use the raw
        // tile ahead.
        int ox = x, oy = y;
        map.CheckOffset(ref ox, ref oy);
        NPCBase npc = RoleManager.Instance.GetNPCInPoint(ox, oy);
        if (npc != null)
        {
            npc.Talk();
            return;
        }
        // The first of these three that returns true ends Ask.
        if (map.AskMutualObject(x, y) || map.TryTriggerTimeSpaceGateEvent(x, y) || map.TryOpenTSUIMenu(x, y))
        {
            return;
        }
        // All of these are called in turn, whether or not an earlier one acted.
        map.AskWaterToSwim(x, y);
        map.OpenZhiliaoyiqi(x, y);
        map.OpenPokeStore(x, y);
        map.GameCenterPlay(x, y);
        map.CelestialMonsterChallange(x, y);
        map.OpenCompositionPokemonPanel(x, y);
        map.ClickFruitTreeOrLand(x, y);
        map.OpenSuperEvolutionPanel(x, y);
        map.LanSysOpen(x, y);
        map.PlayerInteractiveEvent(x, y);
        map.OpenDuiZhanTaUI(x, y);
    }
    #endregion

    /// <summary>
    /// Keeps the follower in step during scripted moves, as Step does for input.
    /// </summary>
    protected override void OnScriptedStep(int x, int y, float seconds)
    {
        if (henchman != null)
        {
            henchman.Follow(tX, tY, seconds);
        }
        // a scripted step into or out of the water changes how the player moves (surfing from the shore)
        MapManager.Instance.SwitchMoveCheck(MapManager.Instance.GetNodeEvent(x, y, 7));
    }

    /// <summary>
    /// Both setters are overridden so that each turn and each placement is written to the save once
    /// ready is set.
    /// </summary>
    public override void SetDirection(RoleDir dir)
    {
        base.SetDirection(dir);
        RecordPosition();
    }

    public override void SetRolePoint(int x, int y)
    {
        base.SetRolePoint(x, y);
        RecordPosition();
    }

    public void SetHenchman(NPCBase npc)
    {
        henchman = npc;
        if (npc != null)
        {
            npc.ApproachRole(this);
        }
    }

    public void GetForwardPoint(out int x, out int y)
    {
        int dx, dy;
        DirectionOffset(roleDir, out dx, out dy);
        x = tX + dx;
        y = tY + dy;
    }

    /// <summary>
    /// The tile behind the player, opposite the facing direction.
    /// </summary>
    public void GetBackPoint(out int x, out int y)
    {
        int dx, dy;
        DirectionOffset(roleDir, out dx, out dy);
        x = tX - dx;
        y = tY - dy;
    }

    public void ChangeMoveLayer(int layer)
    {
        inLayer = layer;
        // The transform is placed again at the current tile after the layer changes.
        transform.position = TilePosition(tX, tY);
        RecordPosition();
    }

    public void ChangePlayState(PlayState state)
    {
        playState = state;
        // Entering the swim state turns the bicycle off.
        if (state == PlayState.swim)
        {
            CancelBicycle();
        }
        RecordPosition();
    }

    public void CancelBicycle()
    {
        bBicycle = false;
    }
}
