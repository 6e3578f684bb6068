/// <summary>
/// The events ConnectManager raises.
/// </summary>
public enum EventTypeEnum
{
    /// <summary>
    /// Values follow declaration order, ConnectServer being 0.
    /// </summary>
    ConnectServer,
    DisconnectServer,
    FailedConnectServer,
    ConnectClient,
    DisconnectClient,
    LaunchServer,
    FailedConnectMS,
    MasterServerMsg,
}
