using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places each area's NPCs from the NPC table and the save's records, and answers where they stand.
/// A story NPC that has a task record (GameData.GetTaskNPCLoadData) stands in the area its record
/// names; any other NPC has one record per area (GameData.GetNPCLoadData).
/// </summary>
public class RoleManager : MonoSingleton<RoleManager>
{
    private readonly List<NPCBase> npcs = new List<NPCBase>();
    private GameObject npcPre;

    private static List<NPCCData> Table
    {
        get { return Resources.Load<NPCDataMgr>("NPCDataMgr").database; }
    }

    private static NPCCData FindRow(string nameKey, GameAreaType area)
    {
        return Table.Find(r => r.nameKey == nameKey && (area == GameAreaType.Undefined || r.gameArea == area));
    }

    /// <summary>
    /// A new save record for an NPC, from the NPC table's defaults (area Undefined: its first row's area).
    /// </summary>
    public static NPCLoadData DefaultLoadData(string nameKey, GameAreaType area)
    {
        NPCLoadData d = new NPCLoadData() { nameKey = nameKey, areaType = area };
        NPCCData row = FindRow(nameKey, area) ?? FindRow(nameKey, GameAreaType.Undefined);
        if (row != null)
        {
            if (area == GameAreaType.Undefined)
            {
                d.areaType = row.gameArea;
            }
            d.x = row.x;
            d.y = row.y;
            d.dir = row.dir;
            d.loadState = row.loadState;
            d.battleState = row.battleState;
            d.missionId = row.missionId;
        }
        return d;
    }

    /// <summary>
    /// Places the area's NPCs: the table's rows of the area and the story NPCs whose records name it,
    /// each unless its record says DoNotLoad (LoadAndInactive: placed hidden); at its record's place when
    /// usePositionSettings, else at its row's; facing its record's way.
    /// </summary>
    public void LoadAreaNPC(MapAreaType map, GameAreaType area, Action done)
    {
        GameData gd = DataManager.I.currData;
        List<string> placed = new List<string>();
        NPCBase follower = PlayerControl.Instance == null ? null : PlayerControl.Instance.henchman;
        if (follower != null)
        {
            placed.Add(follower.nameKey);
        }

        foreach (NPCCData row in Table)
        {
            if (row.mapArea != map || row.gameArea != area || placed.Contains(row.nameKey))
            {
                continue;
            }
            placed.Add(row.nameKey);
            bool story = gd.taskNPCLoadDatas.Exists(d => d.nameKey == row.nameKey);
            NPCLoadData ld = story ? gd.GetTaskNPCLoadData(row.nameKey) : gd.GetNPCLoadData(row.nameKey, area);
            if (!story || ld.areaType == area)
            {
                Place(row, ld);
            }
        }

        foreach (NPCLoadData ld in gd.taskNPCLoadDatas.ToArray())
        {
            if (ld.areaType == area && !placed.Contains(ld.nameKey))
            {
                placed.Add(ld.nameKey);
                Place(FindRow(ld.nameKey, area), ld);
            }
        }

        if (done != null)
        {
            done();
        }
    }

    private NPCBase Place(NPCCData row, NPCLoadData ld)
    {
        if (ld.loadState == LoadState.DoNotLoad)
        {
            return null;
        }
        NPCBase npc = Spawn(ld);
        bool own = ld.usePositionSettings || row == null;
        npc.SetRolePoint(own ? ld.x : row.x, own ? ld.y : row.y);
        npc.SetDirection(ld.dir);
        if (ld.loadState == LoadState.LoadAndInactive)
        {
            npc.gameObject.SetActive(false);
        }
        return npc;
    }

    private NPCBase Spawn(NPCLoadData ld)
    {
        if (npcPre == null)
        {
            npcPre = Resources.Load<GameObject>("Role/NPC");
        }
        GameObject go = Instantiate(npcPre);
        go.name = ld.nameKey;
        NPCBase npc = go.GetComponent<NPCBase>();
        npc.nameKey = ld.nameKey;
        npc.loadData = ld;
        npcs.Add(npc);
        return npc;
    }

    /// <summary>
    /// An NPC outside the area's placing (the player's follower at start), by its story record.
    /// </summary>
    public NPCBase CreateNPC(string nameKey, GameAreaType area)
    {
        NPCBase npc = Spawn(DataManager.I.currData.GetTaskNPCLoadData(nameKey));
        npc.loadData.areaType = area;
        return npc;
    }

    /// <summary>
    /// Takes the placed NPCs away (the player's follower stays); the map and area are the ones being left.
    /// </summary>
    public void DestroyAreaNPC(MapAreaType map, GameAreaType area)
    {
        DestroyCurrAreaNPC();
    }

    public void DestroyCurrAreaNPC()
    {
        NPCBase follower = PlayerControl.Instance == null ? null : PlayerControl.Instance.henchman;
        foreach (NPCBase npc in npcs.ToArray())
        {
            if (npc == follower && npc != null)
            {
                continue;
            }
            npcs.Remove(npc);
            if (npc != null)
            {
                Destroy(npc.gameObject);
            }
        }
    }

    /// <summary>
    /// Lets the loaded NPC prefab go (before a battle, to free memory); it is loaded again when needed.
    /// </summary>
    public void ClearRolePres()
    {
        npcPre = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// A placed NPC (shown or hidden) by its key.
    /// </summary>
    public NPCBase GetNPCByNameKey(string nameKey)
    {
        return npcs.Find(n => n != null && n.nameKey == nameKey);
    }

    /// <summary>
    /// The NPC's row in the current area, else its first row (a story NPC away from its table area).
    /// </summary>
    public NPCCData GetNPCDataInCurrArea(string nameKey)
    {
        return FindRow(nameKey, TransferManager.Instance.currGameArea) ?? FindRow(nameKey, GameAreaType.Undefined);
    }

    public List<NPCCData> GetNPCCData(MapAreaType map, GameAreaType area)
    {
        return Table.FindAll(r => r.mapArea == map && r.gameArea == area);
    }

    /// <summary>
    /// The shown NPC standing on the tile.
    /// </summary>
    public NPCBase GetNPCInPoint(int x, int y)
    {
        return npcs.Find(n => n != null && n.gameObject.activeInHierarchy && n.tX == x && n.tY == y);
    }

    /// <summary>
    /// Whether the player or a shown NPC stands on the tile.
    /// </summary>
    public bool CheckRoleInPoint(int x, int y)
    {
        PlayerControl player = PlayerControl.Instance;
        return (player != null && player.tX == x && player.tY == y) || GetNPCInPoint(x, y) != null;
    }

    /// <summary>
    /// Whether a shown NPC blocks the tile (not one that ignores blocking, nor the player's follower).
    /// </summary>
    public bool CheckRoleCollision(int x, int y)
    {
        NPCBase npc = GetNPCInPoint(x, y);
        return npc != null && !npc.loadData.ignoreBlock && (PlayerControl.Instance == null || npc != PlayerControl.Instance.henchman);
    }
}
