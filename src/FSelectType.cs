/// <summary>
/// The fight panel's choices.
/// </summary>
public enum FSelectType
{
    Fight,
    Elves,
    Catch,
    Recover,
    Runaway,
}
