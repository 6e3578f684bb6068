/// <summary>
/// Whether a map object or NPC is placed in its area.
/// </summary>
public enum LoadState
{
    DoNotLoad,
    LoadAndActive,
    LoadAndInactive,
}
