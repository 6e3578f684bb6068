/*
 * Spawns NPCs for a map area from the NPC table and the current save, tracks them in one list, and
 * answers which NPC stands on a tile. LoadAreaNPC first places the area's table rows, each name
 * once, using a story record from the save when one exists. It then places story records that
 * belong to the area but had no row there, and never respawns the player's follower. Every spawn
 * goes through Spawn, which registers the NPC so DestroyCurrAreaNPC can later remove all but the
 * follower.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places each area's NPCs from the NPC table and the save's records, and answers where they stand.
/// </summary>
public class RoleManager : MonoSingleton<RoleManager>
{
    private readonly List<NPCBase> npcs = new List<NPCBase>();
    private GameObject npcPre;

    private static List<NPCCData> Table
    {
        // Every access calls Resources.Load, including each FindRow call.
        get { return Resources.Load<NPCDataMgr>("NPCDataMgr").database; }
    }

    private static NPCCData FindRow(string nameKey, GameAreaType area)
    {
        // Undefined as the area matches a row in any area, and the first match in table order
        // wins.
        return Table.Find(r => r.nameKey == nameKey && (area == GameAreaType.Undefined || r.gameArea == area));
    }

    public static NPCLoadData DefaultLoadData(string nameKey, GameAreaType area)
    {
        NPCLoadData d = new NPCLoadData() { nameKey = nameKey, areaType = area };
        // A row from the given area is preferred, with any area as the fallback. The row's area is
        // copied only when Undefined was asked for, and with no row only the name and area are
        // set.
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
            // A story record can move an NPC away, in which case its row here is skipped. The name
            // is still marked placed, so neither pass spawns it for this area.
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
                // Story NPCs moved in from another area may have no row here; Place then takes
                // their position from the record.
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
        // The position comes from the record when usePositionSettings is set or no row exists, and
        // from the table row otherwise. The facing always comes from the record.
        bool own = ld.usePositionSettings || row == null;
        npc.SetRolePoint(own ? ld.x : row.x, own ? ld.y : row.y);
        npc.SetDirection(ld.dir);
        // The NPC is spawned and registered but hidden, and GetNPCInPoint skips it because it is
        // not active in the hierarchy.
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

    public NPCBase CreateNPC(string nameKey, GameAreaType area)
    {
        NPCBase npc = Spawn(DataManager.I.currData.GetTaskNPCLoadData(nameKey));
        npc.loadData.areaType = area;
        return npc;
    }

    public void DestroyAreaNPC(MapAreaType map, GameAreaType area)
    {
        DestroyCurrAreaNPC();
    }

    public void DestroyCurrAreaNPC()
    {
        NPCBase follower = PlayerControl.Instance == null ? null : PlayerControl.Instance.henchman;
        foreach (NPCBase npc in npcs.ToArray())
        {
            // The follower stays in the list, while entries whose objects were already destroyed
            // are still dropped from it.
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

    public void ClearRolePres()
    {
        npcPre = null;
        Resources.UnloadUnusedAssets();
    }

    public NPCBase GetNPCByNameKey(string nameKey)
    {
        return npcs.Find(n => n != null && n.nameKey == nameKey);
    }

    public NPCCData GetNPCDataInCurrArea(string nameKey)
    {
        return FindRow(nameKey, TransferManager.Instance.currGameArea) ?? FindRow(nameKey, GameAreaType.Undefined);
    }

    public List<NPCCData> GetNPCCData(MapAreaType map, GameAreaType area)
    {
        return Table.FindAll(r => r.mapArea == map && r.gameArea == area);
    }

    public NPCBase GetNPCInPoint(int x, int y)
    {
        return npcs.Find(n => n != null && n.gameObject.activeInHierarchy && n.tX == x && n.tY == y);
    }

    public bool CheckRoleInPoint(int x, int y)
    {
        PlayerControl player = PlayerControl.Instance;
        return (player != null && player.tX == x && player.tY == y) || GetNPCInPoint(x, y) != null;
    }

    public bool CheckRoleCollision(int x, int y)
    {
        NPCBase npc = GetNPCInPoint(x, y);
        // Only an active NPC without ignoreBlock blocks, and the follower never does.
        // CheckRoleInPoint counts the player and any active NPC.
        return npc != null && !npc.loadData.ignoreBlock && (PlayerControl.Instance == null || npc != PlayerControl.Instance.henchman);
    }
}
