/*
 * Adds extension-method shortcuts on Transform, ParticleSystem and MonoBehaviour that forward
 * their arguments unchanged to the CustomMotion singleton, so each call needs
 * CustomMotion.Instance to be available.
 */
using UnityEngine;
using System;

public static class TFExtend
{
    public static void MoveAndLookAt(this Transform target, Vector3 moPos, Vector3 laPos, float duration, Action fl)
    {
        CustomMotion.Instance.MoveAndLookAt(target, moPos, laPos, duration, fl);
    }

    public static void LinearMove(this Transform target, Vector3 to, float duration, Action fl)
    {
        CustomMotion.Instance.LinearMove(target, to, duration, fl);
    }

    public static void LinearLookAt(this Transform target, Vector3 towards, float duration, Action fl)
    {
        CustomMotion.Instance.LinearLookAt(target, towards, duration, fl);
    }

    public static void WaitParticle(this ParticleSystem target, Action fl)
    {
        CustomMotion.Instance.WaitParticle(target, fl);
    }

    public static void WaitTime(this MonoBehaviour target, float time, Action fl)
    {
        // The receiving MonoBehaviour is not passed on; only time and fl reach CustomMotion.
        CustomMotion.Instance.WaitTime(time, fl);
    }

    public static void LinearPathAndLookAt(this Transform target, Vector3[] path, Vector3 lookAt, float duration, Action fl)
    {
        CustomMotion.Instance.LinearPathAndLookAt(target, path, lookAt, duration, fl);
    }

}
