/*
 * Searches a serialized list of door plate entries in three ways: by door id, by area together
 * with event id, or by an area name stored in an entry's position strings. Each search returns the
 * first match in list order, or null when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoorPlateDataMgr : ScriptableObject
{
    [SerializeField]
    private List<DoorPlateItem> doorList;

    public DoorPlateItem GetDoorPlateById(int doorId)
    {
        for (int i = 0; i < doorList.Count; i++)
        {
            if (doorList[i].doorId == doorId)
            {
                return doorList[i];
            }
        }

        return null;
    }

    public DoorPlateItem GetDoorPlateByAreaAndEventId(GameAreaType type, int eventId)
    {
        for (int i = 0; i < doorList.Count; i++)
        {
            if (doorList[i].areType == type && doorList[i].EventID == eventId)
            {
                return doorList[i];
            }
        }

        return null;
    }

    public DoorPlateItem GetDoorPlateByType(GameAreaType type)
    {
        for (int i = 0; i < doorList.Count; i++)
        {
            DoorPlateItem one = doorList[i];
            for (int ei = 0; ei < one.position.Count; ei++)
            {
                // Compares the enum member's name text with the stored strings, so renaming a
                // GameAreaType member stops those entries from matching.
                if (type.ToString() == one.position[ei])
                {
                    return one;
                }
            }
        }
        return null;
    }
}
