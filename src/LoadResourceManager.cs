using System;
using UnityEngine;

/// <summary>
/// Loads maps, map objects, fight scenes and bundled objects (through Resources): a map is the prefab
/// Map/&lt;MapAreaType&gt;, a map object MutObj/&lt;name&gt;, the fight scene Fight/FightScene.
/// </summary>
public class LoadResourceManager : MonoSingleton<LoadResourceManager>
{
    private GameObject currMap;

    /// <summary>
    /// Replaces the shown map with the named one and points MapManager's map at its tile map.
    /// </summary>
    public void LoadMapByAName(MapAreaType map, Action done)
    {
        if (currMap != null)
        {
            Destroy(currMap);
        }
        DoorManager.Instance.Clear();

        currMap = Instantiate(Resources.Load<GameObject>("Map/" + map));
        currMap.name = map.ToString();
        tk2dTileMap tiles = currMap.GetComponent<tk2dTileMap>();
        MapCtrlNode node = MapManager.Instance.currMap;
        node.mapArea = map;
        node.eventMap = tiles;
        node.showMap = tiles;

        if (done != null)
        {
            done();
        }
    }

    /// <summary>
    /// A new instance of the map object's prefab (the caller destroys it when done).
    /// </summary>
    public void LoadMutObj(string name, Action<GameObject> done)
    {
        done(Instantiate(Resources.Load<GameObject>("MutObj/" + name)));
    }

    /// <summary>
    /// A new instance of an asset of a bundle (bundles are not on this machine: the asset is the prefab of that name).
    /// </summary>
    public void LoadObject(string bundle, string asset, Action<GameObject> done)
    {
        done(Instantiate(Resources.Load<GameObject>(asset)));
    }

    /// <summary>
    /// Builds the battle scene (its backdrop is chosen by the scene itself), then calls done.
    /// </summary>
    public void LoadFightScene(FightSceneType type, Action done)
    {
        Instantiate(Resources.Load<GameObject>("Fight/FightScene"));
        if (done != null)
        {
            done();
        }
    }
}
