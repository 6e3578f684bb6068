/*
 * Applies lists of serialized level settings to the running game. BlockNPCData hides NPCs and
 * marks their load data as not to be loaded. IdPairState moves missions into given states.
 * MapPairArea activates mission objects on the map. Each type pairs its data fields with one
 * static method that walks a list of its own instances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BlockNPCData
{
    public string npcNameKey;
    public int gameArea;

    public static void HideNPC(List<BlockNPCData> list)
    {
        // A null list does nothing, and an empty list just skips the loop.
        if (null == list)
        {
            return;
        }

        for (int i = 0, count = list.Count; i < count; i++)
        {
            BlockNPCData blockNpc = list[i];
            var npc = RoleManager.Instance.GetNPCByNameKey(blockNpc.npcNameKey);
            NPCLoadData npcData;
            // An NPC already in the scene is deactivated and its own load data is used. Otherwise
            // the load data is looked up in the current save data by name key and area.
            if (null != npc)
            {
                npcData = npc.loadData;
                npc.gameObject.SetActive(false);
            }
            else
            {
                npcData = DataManager.I.currData.GetNPCLoadData(blockNpc.npcNameKey, (GameAreaType)blockNpc.gameArea);
            }

            npcData.loadState = LoadState.DoNotLoad;
        }
    }
}

[Serializable]
public class IdPairState
{
    public int id;
    public Mission.State toState;

    public static void SetStates(List<IdPairState> list)
    {
        if (null == list)
        {
            return;
        }

        var mm = MissionManager.Instance;
        if (null == mm)
        {
            return;
        }

        for (int i = 0, count = list.Count; i < count; ++i)
        {
            var item = list[i];
            var mission = mm.GetMission(item.id);
            // A mission that cannot be found is logged and skipped, so the rest of the list still
            // applies.
            if (null == mission)
            {
                Debug.LogWarning(string.Format("[Error] 查找不到该任务:[{0}][{1}]", item.id, item.toState));
                continue;
            }

            mission.SetState((int)item.toState);
        }
    }
}

[Serializable]
public class MapPairArea
{
    public int missionId;
    public MapAreaType mapType;
    public GameAreaType areaType;

    public static void ShowItems(List<MapPairArea> list)
    {
        // An exception is logged as a warning and ends the loop, so later entries are not applied.
        // A null list also lands here.
        try
        {
            var mapManager = MapManager.Instance;
            for (int i = 0, count = list.Count; i < count; ++i)
            {
                var item = list[i];
                mapManager.ActiveTaskMutObj(item.mapType, item.areaType, item.missionId);
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message);
        }
    }
}
