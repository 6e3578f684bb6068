using UnityEngine;

/// <summary>
/// Queues the "you got" popups and shows short tips.
/// </summary>
public class GetAwardsManager : MonoSingleton<GetAwardsManager>
{
    public void SetAwardsItem(int amount, string icon, string name, int itemId = 0)
    {
        throw new System.NotImplementedException();
    }

    public void SetMallTips(string text)
    {
        throw new System.NotImplementedException();
    }
}
