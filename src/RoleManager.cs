using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places each area's NPCs from the NPC table and the save's records, and answers where they stand.
/// </summary>
public class RoleManager : MonoSingleton<RoleManager>
{
    /// <summary>
    /// A new save record for an NPC, from the NPC table's defaults.
    /// </summary>
    public static NPCLoadData DefaultLoadData(string nameKey, GameAreaType area)
    {
        throw new System.NotImplementedException();
    }

    public void LoadAreaNPC(MapAreaType map, GameAreaType area, Action done)
    {
        throw new System.NotImplementedException();
    }

    public void DestroyAreaNPC(MapAreaType map, GameAreaType area)
    {
        throw new System.NotImplementedException();
    }

    public void DestroyCurrAreaNPC()
    {
        throw new System.NotImplementedException();
    }

    public void ClearRolePres()
    {
        throw new System.NotImplementedException();
    }

    public NPCBase GetNPCByNameKey(string nameKey)
    {
        throw new System.NotImplementedException();
    }

    public NPCCData GetNPCDataInCurrArea(string nameKey)
    {
        throw new System.NotImplementedException();
    }

    public List<NPCCData> GetNPCCData(MapAreaType map, GameAreaType area)
    {
        throw new System.NotImplementedException();
    }

    public bool CheckRoleInPoint(int x, int y)
    {
        throw new System.NotImplementedException();
    }

    public bool CheckRoleCollision(int x, int y)
    {
        throw new System.NotImplementedException();
    }
}
