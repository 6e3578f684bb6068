/// <summary>
/// Which of a mission's dialogs.
/// </summary>
public enum DialogType
{
    /// <summary>
    /// Values follow declaration order, PickUp being 0.
    /// </summary>
    PickUp,
    Undone,
    Failure,
    Success,
}
