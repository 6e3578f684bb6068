/// <summary>
/// An achievement's group.
/// </summary>
public enum AchiType
{
    pokemon,
    mission,
    fight,
    eventAchi,
}
