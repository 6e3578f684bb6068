/*
 * Runs timed motions as coroutines on this singleton. Each motion first captures its start
 * position or rotation. Over then calls a step with progress from 0 to 1 every frame, and makes a
 * final step at 1 before the callback. Positions interpolate linearly, and rotations interpolate
 * spherically toward a facing computed once at the start. The waits hand off to LogicHelper.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Timed motions on the frame loop that call back when done (TFExtend's).
/// </summary>
public class CustomMotion : MonoSingleton<CustomMotion>
{
    public void MoveAndLookAt(Transform target, Vector3 movePos, Vector3 lookPos, float duration, Action fl)
    {
        Vector3 from = target.position;
        Quaternion fromRot = target.rotation;
        // The end rotation faces lookPos from the destination, not from the starting position.
        Quaternion toRot = Quaternion.LookRotation(lookPos - movePos);
        StartCoroutine(Over(duration, t =>
        {
            target.position = Vector3.Lerp(from, movePos, t);
            target.rotation = Quaternion.Slerp(fromRot, toRot, t);
        }, fl));
    }

    public void LinearMove(Transform target, Vector3 to, float duration, Action fl)
    {
        Vector3 from = target.position;
        StartCoroutine(Over(duration, t => target.position = Vector3.Lerp(from, to, t), fl));
    }

    public void LinearLookAt(Transform target, Vector3 towards, float duration, Action fl)
    {
        Quaternion from = target.rotation;
        Quaternion to = Quaternion.LookRotation(towards - target.position);
        StartCoroutine(Over(duration, t => target.rotation = Quaternion.Slerp(from, to, t), fl));
    }

    public void WaitParticle(ParticleSystem target, Action fl)
    {
        // The wait also completes if the particle system is destroyed.
        LogicHelper.WaitUntil(() => target == null || !target.isPlaying, fl);
    }

    public void WaitTime(float time, Action fl)
    {
        LogicHelper.WaitForSeconds(fl, time);
    }

    public void LinearPathAndLookAt(Transform target, Vector3[] path, Vector3 lookAt, float duration, Action fl)
    {
        // The total path length lets progress t map to a distance along the path; the final
        // rotation faces lookAt from the last point.
        float length = 0f;
        for (int i = 1; i < path.Length; i++)
        {
            length += (path[i] - path[i - 1]).magnitude;
        }
        Quaternion fromRot = target.rotation;
        Quaternion toRot = Quaternion.LookRotation(lookAt - path[path.Length - 1]);
        StartCoroutine(Over(duration, t =>
        {
            target.position = PointOnPath(path, length * t);
            target.rotation = Quaternion.Slerp(fromRot, toRot, t);
        }, fl));
    }

    /// <summary>
    /// Walks the legs, subtracting each leg's length, until the remaining distance falls within a
    /// leg, and skips zero-length legs. For example, with legs of 3 and 4 and a distance of 5, 2 is
    /// left for the second leg, giving the point halfway along it. A distance past the end gives
    /// the last point.
    /// </summary>
    static Vector3 PointOnPath(Vector3[] path, float distance)
    {
        for (int i = 1; i < path.Length; i++)
        {
            float leg = (path[i] - path[i - 1]).magnitude;
            if (distance <= leg && leg > 0f)
            {
                return Vector3.Lerp(path[i - 1], path[i], distance / leg);
            }
            distance -= leg;
        }
        return path[path.Length - 1];
    }

    IEnumerator Over(float duration, Action<float> step, Action fl)
    {
        float start = Time.time;
        while (Time.time - start < duration)
        {
            // Progress is elapsed time divided by duration; a duration of 0 or less skips the
            // loop, so only the final step runs.
            step((Time.time - start) / duration);
            yield return null;
        }
        // The last step at exactly 1 puts the target at its end even when the final frame
        // overshoots the duration.
        step(1f);
        LogicHelper.ExcuteCB(fl);
    }
}
