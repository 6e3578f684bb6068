/// <summary>
/// Wild encounters are held off while this is set.
/// </summary>
public static class FightSearch
{
    public static bool waiting;
}
