/// <summary>
/// A time-space tower layer's cooldown: minutes to wait, and the gold per minute that skips it.
/// </summary>
public class TimeSpaceCD
{
    public int cdTime;
    public int cdTimeMoney;
}
