/// <summary>
/// The fight panel's choices (in the order of its buttons, Panel_Fighting.selNodes).
/// </summary>
public enum FSelectType
{
    Catch,
    Recover,
    Runaway,
    Elves,
    Fight,
}
