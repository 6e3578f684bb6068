using System;
using UnityEngine;

/// <summary>
/// Loads maps, map objects, fight scenes and bundled objects (through Resources).
/// </summary>
public class LoadResourceManager : MonoSingleton<LoadResourceManager>
{
    public void LoadMapByAName(MapAreaType map, Action done)
    {
        throw new System.NotImplementedException();
    }

    public void LoadMutObj(string name, Action<GameObject> done)
    {
        throw new System.NotImplementedException();
    }

    public void LoadObject(string bundle, string asset, Action<GameObject> done)
    {
        throw new System.NotImplementedException();
    }

    public void LoadFightScene(FightSceneType type, Action done)
    {
        throw new System.NotImplementedException();
    }
}
