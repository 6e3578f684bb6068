// Stand-in for NGUI's tweens: they move their value over the frame loop, then run onFinished.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens move a factor linearly from 0 to 1 by Time.deltaTime over duration, after the delay, then
/// disable themselves and run onFinished. Unlike NGUI's tweens, they have no animation curve, no
/// loop or ping-pong style and no option to ignore the time scale.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float factor;
    bool forward = true;
    bool begun;
    float startTime;

    public void PlayForward() { Play(true); }

    public void Play(bool playForward)
    {
        forward = playForward;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        begun = false;
        factor = forward ? 0f : 1f;
        Sample(factor);
    }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

    public void SetOnFinished(EventDelegate del) { onFinished.Clear(); onFinished.Add(del); }

    public void AddOnFinished(EventDelegate del) { if (del != null) onFinished.Add(del); }

    protected void Begin(float seconds)
    {
        duration = seconds;
        forward = true;
        begun = false;
        factor = 0f;
        enabled = true;
        if (seconds <= 0f) Finish();
    }

    /// <summary>As in NGUI, an enabled tween plays: from its start after its delay, to its end, then disables itself.</summary>
    void Update()
    {
        if (!begun)
        {
            begun = true;
            startTime = Time.time + delay;
        }
        if (Time.time < startTime) return;
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        factor = Mathf.Clamp01(factor + (forward ? step : -step));
        Sample(factor);
        if (forward ? factor >= 1f : factor <= 0f) Finish();
    }

    void Finish()
    {
        factor = forward ? 1f : 0f;
        Sample(factor);
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    protected abstract void Sample(float t);

    protected static T Prepare<T>(GameObject go) where T : UITweener
    {
        T tw = go.GetComponent<T>();
        return tw != null ? tw : go.AddComponent<T>();
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float t) { transform.localPosition = Vector3.LerpUnclamped(from, to, t); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tw = Prepare<TweenPosition>(go);
        tw.from = go.transform.localPosition;
        tw.to = pos;
        tw.Begin(duration);
        return tw;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void Sample(float t) { transform.localScale = Vector3.LerpUnclamped(from, to, t); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    public float value
    {
        get { UIWidget w = GetComponent<UIWidget>(); if (w != null) return w.alpha; UIPanel p = GetComponent<UIPanel>(); return p != null ? p.alpha : 1f; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; UIPanel p = GetComponent<UIPanel>(); if (p != null) p.alpha = value; }
    }

    protected override void Sample(float t) { value = Mathf.LerpUnclamped(from, to, t); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tw = Prepare<TweenAlpha>(go);
        tw.from = tw.value;
        tw.to = alpha;
        tw.Begin(duration);
        return tw;
    }
}
