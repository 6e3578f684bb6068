using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The wind tower's floors and where each floor puts the player: floor n is points[n - 1]
/// (Resources/UsePointManager.json).
/// </summary>
public class UsePointManager : MonoSingleton<UsePointManager>
{
    public List<UsePoint> points = new List<UsePoint>();

    void Awake()
    {
        points = Resources.Load<UsePointManager>("UsePointManager").points;
    }

    public int GetFloor(GameAreaType area)
    {
        return points.FindIndex(p => p.area == area) + 1;
    }

    public UsePoint GetPoint(int floor)
    {
        return floor >= 1 && floor <= points.Count ? points[floor - 1] : null;
    }
}
