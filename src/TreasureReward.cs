using UnityEngine;

/// <summary>
/// The random loot of a chest that names no award.
/// </summary>
public class TreasureReward : MonoBehaviour
{
    public Reward GetReward()
    {
        throw new System.NotImplementedException();
    }
}
