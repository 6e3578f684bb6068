/// <summary>
/// What a treasure chest gives.
/// </summary>
public class Reward
{
    public int rewardId;
    public string rewardName;
    public int amount;
}
