/// <summary>
/// How a map animation repeats.
/// </summary>
public enum PlayStyle
{
    Once,
    Loop,
    PingPong,
}
