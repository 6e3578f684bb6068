/*
 * Serializable lottery box row. Clone copies the scalar fields and builds a new boxAwardIds list
 * from an array copy, so changing the clone's ids leaves the stored box untouched.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Lottery_box
{
    public int id;
    public LotteryBoxType box_type;
    public LotteryPayType payType;
    public HideValue amount = 0;
    public List<int> boxAwardIds;

    public Lottery_box Clone()
    {
        Lottery_box box = new Lottery_box();
        box.id = this.id;
        box.box_type = this.box_type;
        box.payType = this.payType;
        box.amount = this.amount;
        // Throws when boxAwardIds is null, because ToArray is called on it.
        int[] tIds = this.boxAwardIds.ToArray();
        box.boxAwardIds = new List<int>();
        box.boxAwardIds.AddRange(tIds);
        return box;
    }
}
