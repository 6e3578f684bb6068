using System;
using System.Collections.Generic;

/// <summary>
/// The map objects of one map, by area.
/// </summary>
[Serializable]
public class MutableObjData
{
    public MapAreaType mapArea;
    public List<MutableObjArea> areaDatas = new List<MutableObjArea>();
}
