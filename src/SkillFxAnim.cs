/*
 * Plays a skill effect on a timer; each Set method returns the component so calls chain before
 * Play. The coroutine fires the hit callback maxHitTimes times, waiting hitInterval before each,
 * and then waits once more. It then releases the info, runs the finish callback and destroys its
 * own GameObject.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A skill's effect animation: it hits its targets, then finishes.
/// </summary>
public class SkillFxAnim : MonoBehaviour
{
    public float hitInterval = 0.2f;

    private int maxHitTimes = 1;
    private Action onHitTarget;
    private Action onFinished;
    private SkillFxInfo info;

    public SkillFxAnim SetMaxHitTimes(int times)
    {
        maxHitTimes = times;
        return this;
    }

    public SkillFxAnim SetOnHitTarget(Action onHit)
    {
        onHitTarget = onHit;
        return this;
    }

    public SkillFxAnim SetOnFinished(Action onFinished)
    {
        this.onFinished = onFinished;
        return this;
    }

    public SkillFxAnim SetInfo(SkillFxInfo info)
    {
        this.info = info;
        return this;
    }

    public void Play()
    {
        StartCoroutine(PlayIn());
    }

    private IEnumerator PlayIn()
    {
        // With 3 hits at 0.2s, hits land at 0.2, 0.4 and 0.6 and the finish comes at 0.8; zero or
        // fewer hits skip to the finish.
        for (int i = 0; i < maxHitTimes; i++)
        {
            yield return new WaitForSeconds(hitInterval);
            LogicHelper.ExcuteCB(onHitTarget);
        }
        yield return new WaitForSeconds(hitInterval);
        if (info != null)
        {
            info.Release();
        }
        LogicHelper.ExcuteCB(onFinished);
        Destroy(gameObject);
    }
}
