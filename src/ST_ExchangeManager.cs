using UnityEngine;

/// <summary>
/// The time-space tower's exchange shop.
/// </summary>
public class ST_ExchangeManager : MonoSingleton<ST_ExchangeManager>
{
    public void Init()
    {
        throw new System.NotImplementedException();
    }
}
