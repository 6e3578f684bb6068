/*
 * Keeps the scene's door list behind a singleton. Doors add themselves in their Start, and callers
 * find the door standing on a given tile.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoorManager : MonoBehaviour {

    public List<DoorControl> doorCtrlList;
    public static DoorManager Instance { get; private set; }

    void Awake()
    {
        // The most recently awakened instance wins, and OnDestroy sets it back to null.
        Instance = this;
        doorCtrlList = new List<DoorControl>();
    }
	
    void OnDestroy()
    {
        Instance = null;
    }

    public void AddDoorControl(DoorControl door)
    {
        doorCtrlList.Add(door);
    }

    public DoorControl GetDoorCtrlInPoint(int x, int y)
    {
        // Linear scan that returns the first door on the tile, or null when none is registered
        // there.
        foreach (var item in doorCtrlList)
        {
            if (item.tx == x && item.ty == y)
            {
                return item;
            }
        }

        return null;
    }

    public void Clear()
    {
        doorCtrlList.Clear();
    }
}
