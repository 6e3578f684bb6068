using System;
using System.Collections.Generic;

/// <summary>
/// The map objects of one area.
/// </summary>
[Serializable]
public class MutableObjArea
{
    public MapAreaType mapArea;
    public GameAreaType gameArea;
    public List<MutableObjBase> mutObjList = new List<MutableObjBase>();
}
