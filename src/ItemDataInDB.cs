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
    /// <summary>
    /// What kind of item it is: Ball, TemperCard, FishingPole, Farm, or empty for others.
    /// </summary>
    public string type;
    /// <summary>
    /// The kind's value: a ball's catch rate, the temper a card gives (-1: another at random),
    /// a rod's quality (FishingPole.Enums), the water a farm item brings (0: it fertilizes).
    /// </summary>
    public float param;
}
