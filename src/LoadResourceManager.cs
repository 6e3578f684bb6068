using System;
using UnityEngine;

/// <summary>
/// Loads maps, map objects, fight scenes and bundled objects (through Resources): a map is the prefab
/// Map/&lt;MapAreaType&gt;, a map object MutObj/&lt;name&gt;, the fight scene Fight/FightScene.
/// </summary>
public class LoadResourceManager : MonoSingleton<LoadResourceManager>
{
    private GameObject currMap;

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

    public void LoadMutObj(string name, Action<GameObject> done)
    {
        done(Instantiate(Resources.Load<GameObject>("MutObj/" + name)));
    }

    public void LoadObject(string bundle, string asset, Action<GameObject> done)
    {
        done(Instantiate(Resources.Load<GameObject>(asset)));
    }

    public void LoadFightScene(FightSceneType type, Action done)
    {
        Instantiate(Resources.Load<GameObject>("Fight/FightScene"));
        if (done != null)
        {
            done();
        }
    }
}
