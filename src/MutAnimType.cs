/// <summary>
/// The cut-in animations played for map-object actions.
/// </summary>
public enum MutAnimType
{
    Smash,
    CutIt,
    Surf,
}
