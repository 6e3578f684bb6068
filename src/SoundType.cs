/// <summary>
/// Sound effects.
/// </summary>
public enum SoundType
{
    /// <summary>
    /// Values follow declaration order from Click = 0 to CaptureFailure = 15, so inserting a member
    /// renumbers every later one.
    /// </summary>
    Click,
    UnClick,
    OpenTreasure,
    SpecialGravel,
    SpecialCutTree,
    OpenColorDoor,
    CenterBolld,
    SwitchScene,
    SpecialDiving,
    PanYan,
    QianShui,
    PanPu,
    ExcalamationMark,
    ReleaseBall,
    CaptureSuccess,
    CaptureFailure,
}
