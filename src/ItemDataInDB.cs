using System;

/// <summary>
/// An item in the data table.
/// </summary>
[Serializable]
public class ItemDataInDB
{
    public int hashId;
    public string nameKey;
    public string descKey;
    public string icon;
    public string type;
    public float param;
}
