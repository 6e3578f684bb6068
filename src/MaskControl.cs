/*
 * Plays a masked overlay. PlayMask works out a UV scroll velocity from a direction and the current
 * speed, then starts two coroutines: one scrolls the mask texture, and one fades _TransVal from 0
 * to 0.7 over transTime, holds for showTime, and fades back. At the end the offset is reset,
 * scrolling is stopped and the callback runs. SetSpeed has to come before PlayMask because the
 * velocity is fixed when playback starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MaskControl : MonoBehaviour
{

    private float mSpeed;
    private Vector2 uvSpeed;
    private float transTime;
    private float showTime;

    private bool isPlaying;

    void Awake()
    {
        uvSpeed = Vector2.zero;
        transTime = 0.5f;
        showTime = 1f;
    }

    public void SetSpeed(float val)
    {
        if (val < 0f) val = 0f;
        mSpeed = val;
    }

    /// <summary>
    /// Takes whole seconds; negative values become 0, and 0 makes both fades jump straight to their
    /// end value.
    /// </summary>
    public void SetTransTime(int val)
    {
        if (val < 0) val = 0;
        transTime = val;
    }

    public void SetShowTime(int val)
    {
        if (val < 0) val = 0;
        showTime = val;
    }

    public void SetMaskScale(Vector3 cameraPos)
    {
        Vector3 dist = transform.position - cameraPos;
        // Example: a distance of 10 from the camera sets _ScaleVal to 3.5.
        GetComponent<Renderer>().material.SetFloat("_ScaleVal", dist.magnitude * 0.35f);
    }

    public void SetMaskTexture(Texture tex)
    {
        // Renderer.material gives this renderer its own material copy, so the change does not
        // reach shared users.
        GetComponent<Renderer>().material.SetTexture("_MaskTex", tex);
    }

    /// <summary>
    /// 播放Mask
    /// </summary>
    /// <param name="uvDir">UV动作方向</param>
    /// <param name="fl"></param>
    public void PlayMask(MaskUVDir uvDir, System.Action fl)
    {
        // A request made during playback is ignored and its callback never runs.
        if (!isPlaying)
        {
            isPlaying = true;
            ComputeUVSpeed(uvDir);
            // Started by name so that StopCoroutine("SetOffset") at the end can stop it.
            StartCoroutine("SetOffset");
            StartCoroutine(PlayMaskIn(fl));
        }
    }

    IEnumerator PlayMaskIn(System.Action fl)
    {
        float count = 0f;
        while (count < transTime)
        {
            yield return null;
            count += Time.deltaTime;
            // Example: with transTime 0.5 and count 0.25 the value is 0.35. Lerp clamps, so
            // overshooting caps at 0.7.
            GetComponent<Renderer>().material.SetFloat("_TransVal", Mathf.Lerp(0f, 0.7f, count / transTime));
        }
        yield return new WaitForSeconds(showTime);
        count = transTime;
        while (count > 0f)
        {
            yield return null;
            count -= Time.deltaTime;
            GetComponent<Renderer>().material.SetFloat("_TransVal", Mathf.Lerp(0f, 0.7f, count / transTime));
        }
        GetComponent<Renderer>().material.SetTextureOffset("_MaskTex", Vector2.zero);
        isPlaying = false;
        StopCoroutine("SetOffset");
        if (fl != null) fl();
    }

    IEnumerator SetOffset()
    {
        // Each step is scaled by the real elapsed time over 0.0166 s, so a 0.033 s wait moves the
        // offset about twice uvSpeed.
        float stepTime = 0.0166f;
        while (true)
        {
            float time = Time.time;
            yield return new WaitForSeconds(stepTime);
            float timeScale = (Time.time - time) / stepTime;
            Vector2 os = GetComponent<Renderer>().material.GetTextureOffset("_MaskTex");
            os.x += uvSpeed.x * timeScale;
            os.y += uvSpeed.y * timeScale;
            GetComponent<Renderer>().material.SetTextureOffset("_MaskTex", os);
        }
    }

    /// <summary>
    /// Directions not listed in the switch leave the previous uvSpeed unchanged.
    /// </summary>
    public void ComputeUVSpeed(MaskUVDir uvDir)
    {
        switch (uvDir)
        {
            case MaskUVDir.Top: uvSpeed = new Vector2(0f, -mSpeed); break;
            case MaskUVDir.Bottom: uvSpeed = new Vector2(0f, mSpeed); break;
            case MaskUVDir.Left: uvSpeed = new Vector2(mSpeed, 0f); break;
            case MaskUVDir.Right: uvSpeed = new Vector2(-mSpeed, 0f); break;
            case MaskUVDir.TopLeft: uvSpeed = new Vector2(mSpeed, -mSpeed); break;
            case MaskUVDir.TopRight: uvSpeed = new Vector2(-mSpeed, -mSpeed); break;
            case MaskUVDir.BottomLeft: uvSpeed = new Vector2(mSpeed, mSpeed); break;
            case MaskUVDir.BottomRight: uvSpeed = new Vector2(-mSpeed, mSpeed); break;
        }
    }

}
