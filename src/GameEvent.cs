/// <summary>
/// The events the LAN play's discovery and object sync listen to. A server starting and players
/// joining or leaving are ConnectManager's own events under these names.
/// </summary>
public static class GameEvent
{
    public const EventTypeEnum ServerInited = EventTypeEnum.LaunchServer;
    public const EventTypeEnum PlayerConnected = EventTypeEnum.ConnectClient;
    public const EventTypeEnum PlayerDisconnected = EventTypeEnum.DisconnectClient;
    public const string ItemSync = "ItemSync";
}
