/*
 * Moves to a position and plays its particle system, then polls each frame until the system stops.
 * It then calls the callback and destroys its own game object. Play is ignored without a target or
 * while the target is already playing.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 宝箱播放效果
/// </summary>
public class TreasureChestEF : MonoBehaviour
{
    public ParticleSystem target;

    public void Play(Vector3 pos, Action fl)
    {
        if (target == null || target.isPlaying)
        {
            return;
        }

        transform.position = pos;
        target.Play();
        StartCoroutine(CheckFinish(fl));
    }

    private IEnumerator CheckFinish(Action fl)
    {
        while (target.isPlaying)
        {
            yield return null;
        }

        fl();
        Destroy(gameObject);
    }
}
