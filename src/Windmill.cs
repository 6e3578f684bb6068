/*
 * Spins the sprite about its z axis while playing. Each step is scaled by the elapsed time over a
 * 0.0166 s step, so with speed -5 a 0.0332 s wait rotates -10 degrees. Start fixes the rotation
 * vector from speed.
 */
using UnityEngine;
using System.Collections;

public class Windmill : MapAnimBase
{
    private Vector3 rotVal;
    public float speed = -5.0f;

    // Use this for initialization
    void Start()
    {
        rotVal = new Vector3(0, 0, speed);
    }

    public override void Play()
    {
        StopAllCoroutines();
        isPlaying = true;
        StartCoroutine(HandlePlay());
    }

    public override void Stop()
    {
        StopAllCoroutines();
        isPlaying = false;
    }

    private IEnumerator HandlePlay()
    {
        float stepTime = 0.0166f;
        while (true)
        {
            float time = Time.time;
            yield return new WaitForSeconds(stepTime);
            float timeScale = (Time.time - time) / stepTime;
            sprite.transform.Rotate(rotVal * timeScale);
        }
    }
}
