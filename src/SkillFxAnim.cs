using System;
using UnityEngine;

/// <summary>
/// A skill's effect animation: it hits its targets, then finishes.
/// </summary>
public class SkillFxAnim : MonoBehaviour
{
    public SkillFxAnim SetMaxHitTimes(int times)
    {
        throw new System.NotImplementedException();
    }

    public SkillFxAnim SetOnHitTarget(Action onHit)
    {
        throw new System.NotImplementedException();
    }

    public SkillFxAnim SetOnFinished(Action onFinished)
    {
        throw new System.NotImplementedException();
    }

    public SkillFxAnim SetInfo(SkillFxInfo info)
    {
        throw new System.NotImplementedException();
    }

    public void Play()
    {
        throw new System.NotImplementedException();
    }
}
