using System;
using UnityEngine;

/// <summary>
/// Loads and keeps the skills' effect animations.
/// </summary>
public class BattleBuffMgr : MonoSingleton<BattleBuffMgr>
{
    public void Init()
    {
        throw new System.NotImplementedException();
    }

    public void Load(string fxName, Action done)
    {
        throw new System.NotImplementedException();
    }

    public SkillFxAnim GetSkillFxAnim(string fxName)
    {
        throw new System.NotImplementedException();
    }

    public void UnLoadPrefabs()
    {
        throw new System.NotImplementedException();
    }
}
