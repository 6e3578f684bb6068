using System;

/// <summary>
/// A map object in the fixed data: its kind, place and what it holds.
/// </summary>
[Serializable]
public class MutableObjBase
{
    public int idInArea;
    public MutObjType mType;
    public string assetType;
    public int x;
    public int y;
    public int width = 1;
    public int height = 1;
    public int itemID;
    public int amount;
    public int taskID;
    public int doorNumber;
    public bool Hide;
}
