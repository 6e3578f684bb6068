/// <summary>
/// The mark over an NPC's head.
/// </summary>
public enum TaskSignType
{
    None,
    AcceptM,
    AcceptS,
    ContinueM,
    ContinueS,
    FinishM,
    FinishS,
}
