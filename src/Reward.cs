using System;

/// <summary>
/// What a treasure chest gives: an award id (item, gold 4001...), its name key and amount.
/// </summary>
[Serializable]
public class Reward
{
    public int rewardId;
    public string rewardName;
    public int amount;
}
