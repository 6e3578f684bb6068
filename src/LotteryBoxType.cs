/// <summary>
/// The lottery boxes.
/// </summary>
public enum LotteryBoxType
{
    Gold,
    Diamond,
}
