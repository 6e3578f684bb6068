/// <summary>
/// The title of the captured-pokemon popup.
/// </summary>
public enum CapturedTitle
{
    /// <summary>
    /// CapANewPkm is the title shown for a pokemon caught in battle.
    /// </summary>
    CapANewPkm,
    GetANewPkm,
}
