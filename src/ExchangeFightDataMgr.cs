using UnityEngine;

/// <summary>
/// The exchange battles.
/// </summary>
public class ExchangeFightDataMgr : MonoSingleton<ExchangeFightDataMgr>
{
    public void Init()
    {
        throw new System.NotImplementedException();
    }
}
