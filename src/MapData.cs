/*
 * Hands out the map's area and role lists themselves through the ref parameters, so callers work
 * on the same lists this asset holds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which areas each map holds (Resources/MapData.json).
/// </summary>
public class MapData : ScriptableObject
{
    public List<MapAreaNodeData> mapAreaDatas = new List<MapAreaNodeData>();
    public List<MapAreaNodeData> mapRoleDatas = new List<MapAreaNodeData>();

    public void GetMapData(ref List<MapAreaNodeData> areas, ref List<MapAreaNodeData> roles)
    {
        areas = mapAreaDatas;
        roles = mapRoleDatas;
    }
}
