/*
 * Keeps a character's tile coordinates, facing and layer, and moves it across tiles. StartMove
 * cancels any running walk and starts a coroutine that, for each leg of a MoveCtrlNode, faces the
 * leg's way and steps tile by tile. Each step updates tX/tY first and then lerps the transform
 * toward the map position of the new tile. The moving flag is true until the walk ends or StopMove
 * or SetRolePoint cancels it. The done callback runs only when the walk finishes on its own.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A character on the tile map (the player or an NPC): its tile, its facing, its layer, and its moves.
/// </summary>
public class RoleBase : MonoBehaviour
{
    private const float RoleHeight = 1.5f;

    public int tX;
    public int tY;
    public RoleDir roleDir = RoleDir.down;
    public int inLayer = 9;

    private Coroutine moveRoutine;
    private GameObject reflection;

    public bool moving { get; protected set; }

    public static RoleDir DirectionReverse(RoleDir dir)
    {
        switch (dir)
        {
            case RoleDir.up: return RoleDir.down;
            case RoleDir.down: return RoleDir.up;
            case RoleDir.left: return RoleDir.right;
            case RoleDir.right: return RoleDir.left;
        }
        return RoleDir.nullDir;
    }

    public static void DirectionOffset(RoleDir dir, out int dx, out int dy)
    {
        dx = dir == RoleDir.right ? 1 : dir == RoleDir.left ? -1 : 0;
        // Here y grows upward, with up as +1 and down as -1; right gives (1, 0).
        dy = dir == RoleDir.up ? 1 : dir == RoleDir.down ? -1 : 0;
    }

    public float GetRoleHeight()
    {
        return RoleHeight;
    }

    public void StartMove(MoveCtrlNode node, Action done = null)
    {
        StopMove();
        moveRoutine = StartCoroutine(MoveLegs(node, done));
    }

    private IEnumerator MoveLegs(MoveCtrlNode node, Action done)
    {
        moving = true;
        foreach (MoveCtrlData leg in node.moveDatas)
        {
            SetDirection(leg.dir);
            for (int i = 0; i < leg.tiles; i++)
            {
                int dx, dy;
                DirectionOffset(leg.dir, out dx, out dy);
                // This hook runs before StepTo, while tX/tY still hold the tile being left, and
                // gets the tile about to be entered.
                OnScriptedStep(tX + dx, tY + dy, leg.secPerTile);
                yield return StepTo(tX + dx, tY + dy, leg.secPerTile);
            }
        }
        SetDirection(roleDir); // the walk ends facing its last way: the player records the tile it ends on
        moving = false;
        moveRoutine = null;
        if (done != null)
        {
            done();
        }
    }

    protected virtual void OnScriptedStep(int x, int y, float seconds)
    {
    }

    protected IEnumerator StepTo(int x, int y, float seconds)
    {
        Vector3 from = transform.position;
        // The tile coordinates change when a step starts, so tile lookups such as
        // RoleManager.GetNPCInPoint see the role on its destination while it is still sliding
        // there.
        tX = x;
        tY = y;
        Vector3 to = TilePosition(x, y);
        // With zero or negative seconds the loop is skipped and the role snaps to the tile.
        // Otherwise t / seconds stays below 1, and the assignment after the loop lands exactly on
        // the tile.
        for (float t = 0f; t < seconds; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(from, to, t / seconds);
            yield return null;
        }
        transform.position = to;
    }

    protected void StopMove()
    {
        if (moveRoutine != null)
        {
            StopCoroutine(moveRoutine);
            moveRoutine = null;
        }
        moving = false;
    }

    protected Vector3 TilePosition(int x, int y)
    {
        MapManager map = MapManager.Instance;
        // Without a MapManager instance, tile coordinates map one to one onto world units.
        return map == null ? new Vector3(x, y, 0f) : map.GetMapNodeWorldPos(x, y, inLayer);
    }

    public virtual void SetDirection(RoleDir dir)
    {
        if (dir != RoleDir.nullDir)
        {
            roleDir = dir;
        }
    }

    public void TowardToRole(RoleBase role)
    {
        int dx = role.tX - tX;
        int dy = role.tY - tY;
        if (dx == 0 && dy == 0)
        {
            return;
        }
        // Ties go horizontal, so dx 2, dy -2 faces right, while dx 1, dy -3 faces down.
        if (Mathf.Abs(dx) >= Mathf.Abs(dy))
        {
            SetDirection(dx > 0 ? RoleDir.right : RoleDir.left);
        }
        else
        {
            SetDirection(dy > 0 ? RoleDir.up : RoleDir.down);
        }
    }

    public void AddRoleReflection()
    {
        if (reflection == null)
        {
            reflection = new GameObject("Reflection");
            reflection.transform.SetParent(transform, false);
            reflection.transform.localScale = new Vector3(1f, -1f, 1f);
            reflection.AddComponent<tk2dSprite>();
        }
    }

    public void RemoveRoleReflection()
    {
        if (reflection != null)
        {
            Destroy(reflection);
            reflection = null;
        }
    }

    public virtual void SetRolePoint(int x, int y)
    {
        StopMove();
        tX = x;
        tY = y;
        transform.position = TilePosition(x, y);
    }
}
