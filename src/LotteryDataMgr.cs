/*
 * Asset holding lottery boxes. GetBox returns a clone of the first box with the given id, or null
 * when no box has it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryDataMgr : ScriptableObject
{
    [SerializeField]
    List<Lottery_box> boxlist;

    public Lottery_box GetBox(int id)
    {
        int count = boxlist.Count;
        for (int i = 0; i < count; i++)
        {
            if (boxlist[i].id == id)
            {
                return boxlist[i].Clone();
            }
        }

        return null;
    }
}
