/// <summary>
/// When a hidden mission shows itself.
/// </summary>
public enum NotHideType
{
    None,
    SetFirstPokemon,
    TalkManyTimes,
    AboveLevel,
    FinishedMission,
}
