using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The areas' names, and which area's name was shown last. An area's name is its map node's
/// (Resources/MapData.json): "k" + (100001 + kID) for an area node, "k" + (101001 + kID) for a road node.
/// </summary>
public class AreaItemManager : MonoSingleton<AreaItemManager>
{
    public GameAreaType AlreadyShow = GameAreaType.Undefined;

    private List<MapAreaNodeData> areaNodes;
    private List<MapAreaNodeData> roadNodes;

    public void Init()
    {
        Resources.Load<MapData>("MapData").GetMapData(ref areaNodes, ref roadNodes);
    }

    public bool IsExistArea(GameAreaType area)
    {
        return areaNodes.Exists(n => n.gameAreasList.Contains(area)) || roadNodes.Exists(n => n.gameAreasList.Contains(area));
    }

    public string GetAreaName(GameAreaType area)
    {
        MapAreaNodeData node = areaNodes.Find(n => n.gameAreasList.Contains(area));
        if (node != null)
        {
            return Localization.Get("k" + (100001 + node.kID));
        }
        node = roadNodes.Find(n => n.gameAreasList.Contains(area));
        return node == null ? string.Empty : Localization.Get("k" + (101001 + node.kID));
    }
}
