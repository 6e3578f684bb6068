using UnityEngine;

/// <summary>
/// The LAN battles.
/// </summary>
public class LBattleMgr : MonoSingleton<LBattleMgr>
{
}
