using System;
using UnityEngine;

/// <summary>
/// A character on the tile map (the player or an NPC): its tile, its facing, its layer, and its moves.
/// </summary>
public class RoleBase : MonoBehaviour
{
    public int tX;
    public int tY;
    public RoleDir roleDir = RoleDir.down;
    public int inLayer = 9;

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

    public float GetRoleHeight()
    {
        throw new System.NotImplementedException();
    }

    public void StartMove(MoveCtrlNode node, Action done = null)
    {
        throw new System.NotImplementedException();
    }

    public void SetDirection(RoleDir dir)
    {
        throw new System.NotImplementedException();
    }

    public void TowardToRole(RoleBase role)
    {
        throw new System.NotImplementedException();
    }

    public void AddRoleReflection()
    {
        throw new System.NotImplementedException();
    }

    public void RemoveRoleReflection()
    {
        throw new System.NotImplementedException();
    }

    public void SetRolePoint(int x, int y)
    {
        throw new System.NotImplementedException();
    }
}
