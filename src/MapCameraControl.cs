using System;
using UnityEngine;

/// <summary>
/// The map camera: follows the player, or pans to a tile and back for a cutscene.
/// </summary>
public class MapCameraControl : MonoSingleton<MapCameraControl>
{
    public void ShowMap(bool show)
    {
        throw new System.NotImplementedException();
    }

    public void Come(int x, int y, Action done)
    {
        throw new System.NotImplementedException();
    }

    public void Back(Action done)
    {
        throw new System.NotImplementedException();
    }
}
