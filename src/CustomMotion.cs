using System;
using UnityEngine;

/// <summary>
/// Timed motions on the frame loop that call back when done (TFExtend's).
/// </summary>
public class CustomMotion : MonoSingleton<CustomMotion>
{
    public void MoveAndLookAt(Transform target, Vector3 movePos, Vector3 lookPos, float duration, Action fl)
    {
        throw new System.NotImplementedException();
    }

    public void LinearMove(Transform target, Vector3 to, float duration, Action fl)
    {
        throw new System.NotImplementedException();
    }

    public void LinearLookAt(Transform target, Vector3 towards, float duration, Action fl)
    {
        throw new System.NotImplementedException();
    }

    public void WaitParticle(ParticleSystem target, Action fl)
    {
        throw new System.NotImplementedException();
    }

    public void WaitTime(float time, Action fl)
    {
        throw new System.NotImplementedException();
    }

    public void LinearPathAndLookAt(Transform target, Vector3[] path, Vector3 lookAt, float duration, Action fl)
    {
        throw new System.NotImplementedException();
    }
}
