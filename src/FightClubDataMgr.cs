using UnityEngine;

/// <summary>
/// The fight club.
/// </summary>
public class FightClubDataMgr : MonoSingleton<FightClubDataMgr>
{
    public void Init()
    {
        throw new System.NotImplementedException();
    }
}
