using UnityEngine;

/// <summary>
/// The wind tower's floors and where each floor puts the player.
/// </summary>
public class UsePointManager : MonoSingleton<UsePointManager>
{
    public int GetFloor(GameAreaType area)
    {
        throw new System.NotImplementedException();
    }

    public UsePoint GetPoint(int floor)
    {
        throw new System.NotImplementedException();
    }
}
