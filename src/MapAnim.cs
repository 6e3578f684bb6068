/*
 * Swaps a tk2d sprite through a list of sprite names, either once with stepTime per frame or in a
 * loop kept in step with global time. isPlaying tracks whether a run is active.
 */
using UnityEngine;
using System.Collections;

public class MapAnim : MapAnimBase
{
    public PlayStyle playStyle;

    public string[] spNames;

    public float stepTime = 0.5f;

    public override void Play()
    {
        // Stops any earlier run, so two coroutines never drive the sprite at once.
        base.StopAllCoroutines();
        this.isPlaying = true;

        switch (this.playStyle)
        {
            case PlayStyle.Once:
                StartCoroutine(PlayOnce());
                break;
            case PlayStyle.Loop:
                StartCoroutine(PlayLoop());
                break;
            case PlayStyle.PingPong:
                // PingPong only logs a warning and leaves the animation stopped.
                Debug.LogWarning("不支持PingPong模式，可以使用12345432的Loop模式代替。");
                this.isPlaying = false;
                break;
        }
    }

    public override void Stop()
    {
        base.StopAllCoroutines();
        this.isPlaying = false;
    }

    IEnumerator PlayOnce()
    {
        int len = spNames.Length;

        for (int i = 0; i < len; i++)
        {
            sprite.SetSprite(spNames[i]);
            yield return new WaitForSeconds(stepTime);
        }

        // Cleared only after the last frame's wait, so a 4-frame run at 0.5 seconds per step
        // reports playing for 2 seconds.
        this.isPlaying = false;
    }

    IEnumerator PlayLoop()
    {
        int len = spNames.Length;

        int lastVal = 0;

        while (true)
        {
            // The step comes from Time.time rather than from when play started, so loops with the
            // same stepTime and length stay in sync. For example, stepTime 0.5 at 3.7 seconds
            // gives val 7, and with 4 names that is index 3.
            int val = (int)(Time.time / stepTime);
            // A sprite is set only when the step changes. Because lastVal starts at 0, nothing is
            // set while game time is still within the first step.
            if (lastVal != val)
            {
                int idx2 = val % len;
                sprite.SetSprite(spNames[idx2]);
                lastVal = val;
            }
            yield return null;
        }
    }
}
