using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The random loot of a chest that names no award: one of the rewards, each as likely.
/// </summary>
public class TreasureReward : MonoBehaviour
{
    public List<Reward> rewards = new List<Reward>();

    public Reward GetReward()
    {
        if (rewards.Count == 0)
        {
            return null;
        }
        Reward r = rewards[Random.Range(0, rewards.Count)];
        return new Reward() { rewardId = r.rewardId, rewardName = r.rewardName, amount = r.amount };
    }
}
