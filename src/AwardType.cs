/// <summary>
/// What a mission award gives.
/// </summary>
public enum AwardType
{
    /// <summary>
    /// Values follow declaration order, Gold being 0.
    /// </summary>
    Gold,
    Exp,
    Diamond,
    Item,
    Pokemon,
    AcPoint,
}
