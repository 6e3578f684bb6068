/// <summary>
/// How a lottery draw is paid.
/// </summary>
public enum LotteryPayType
{
    Gold,
    Diamond,
    TicketGold,
    TicketDiamond,
}
