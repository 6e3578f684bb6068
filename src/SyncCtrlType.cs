/// <summary>
/// Who controls a synced object: the host, or the player who asked for it.
/// </summary>
public enum SyncCtrlType
{
    CtrlByServer,
    CtrlByOwner,
}
