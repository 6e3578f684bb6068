/*
 * Serializable floor entry: id, floor number and candidate values.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class FloorLevelInfo
{
    public int id;
    public int floorNum;
    public List<int> pokeList = new List<int>();
}
