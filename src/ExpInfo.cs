/// <summary>
/// One level's share of the exp a pokemon gained, for the win panel's bar.
/// </summary>
public class ExpInfo
{
    public int level;
    public int fromExp;
    public int toExp;
    public int maxExp;
}
