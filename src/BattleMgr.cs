using System;
using UnityEngine;

/// <summary>
/// Runs a turn-based battle between the added players and reports its result.
/// </summary>
public class BattleMgr : MonoSingleton<BattleMgr>
{
    public BattleMode mode;
    public bool battling;
    public bool isEscape;
    public int turns;

    public void AddPlayer(BattlePlayer player)
    {
        throw new System.NotImplementedException();
    }

    public void StartBattle(BattleMode battleMode, FightSceneType sceneType, Action<BattleResult> end = null)
    {
        throw new System.NotImplementedException();
    }
}
