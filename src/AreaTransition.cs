/*
 * Runs a full-screen cutoff wipe on a quad panel that persists across scene loads and is reachable
 * through a static Instance. Play puts one of the textures on the panel's material and starts a
 * coroutine. The coroutine drives the shader's _Cutoff float along an AnimationCurve over duration
 * seconds and then invokes the caller's callback. Play mirrors the curve on demand, so one curve
 * serves both the fade-in and the fade-out direction. Init must run before Play, because it builds
 * the curve and scales the panel to the camera's aspect.
 */
using UnityEngine;
using System.Collections;

public class AreaTransition : MonoBehaviour
{
    public Camera mCamera;
    public Transform panel;
    /// <summary>
    /// Length of one wipe, in seconds of Time.time.
    /// </summary>
    public float duration = 1f;
    public bool bEaseInOut;
    public Texture2D[] textures;
    /// <summary>
    /// Maps normalized time 0..1 to a _Cutoff value; it is built in Init and replaced by FlipCurve.
    /// </summary>
    AnimationCurve curve;
    /// <summary>
    /// True while curve holds the time-mirrored copy, so Play can tell whether it must flip before
    /// starting.
    /// </summary>
    bool bFlip;
    /// <summary>
    /// Set for the whole length of a running HandleTween and checked by Play to reject overlapping
    /// wipes.
    /// </summary>
    bool isPlaying;

    public static AreaTransition Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    // Use this for initialization
    void Start()
    {
        // Keeps the panel and its Instance alive when scenes change.
        DontDestroyOnLoad(gameObject);

        Init();
        ShowPanel(false);
    }

    public void ShowPanel(bool bShow)
    {
        panel.gameObject.SetActive(bShow);
    }

    /// <summary>
    /// 播放动画，先黑后显
    /// </summary>
    /// <param name="type"></param>
    /// <param name="bFadeIn">true先黑后显，false先显后黑</param>
    /// <param name="ft">1.先黑后现，过渡中间时的回调；2.先显后黑，黑下来的时候回调</param>
    public void Play(TranTexType type, bool bFadeIn, System.Action ft)
    {
        // A call made while a wipe runs is dropped, and its ft is never invoked.
        if (isPlaying)
            return;

        // The enum value is cast to an index into textures, so the array order must match the
        // TranTexType values.
        panel.GetComponent<Renderer>().material.mainTexture = textures[(int)type];
        if (bFadeIn)
        {
            // Fade-in uses the unmirrored curve, which runs _Cutoff from 1 down to 0, and fade-out
            // uses the mirrored one, which runs it from 0 up to 1.
            if (bFlip)
            {
                FlipCurve();
            }
            StartCoroutine(HandleTween(ft));
        }
        else
        {
            if (!bFlip)
            {
                FlipCurve();
            }
            StartCoroutine(HandleTween(ft));
        }
    }

    public void ChangeTexture(int id)
    {
        // Ids outside the array are ignored and leave the current texture in place.
        if (id < 0 || id >= textures.Length)
            return;

        panel.GetComponent<Renderer>().material.SetTexture("_MainTex", textures[id]);
    }

    IEnumerator HandleTween(System.Action ft)
    {
        isPlaying = true;
        float t = Time.time;
        // The frame is yielded before sampling, so the first sample comes one frame after the
        // start, and the last can fall slightly past normalized time 1.
        while (Time.time - t < duration)
        {
            yield return null;
            float val = curve.Evaluate((Time.time - t) / duration);
            panel.GetComponent<Renderer>().material.SetFloat("_Cutoff", val);
        }

        // isPlaying is cleared before the callback, so ft may start another Play straight away.
        isPlaying = false;
        ft();
    }

    void FlipCurve()
    {
        AnimationCurve newCurve = new AnimationCurve();
        for (int i = 0; i < curve.length; i++)
        {
            Keyframe key = curve[i];
            // Mirrors each key in time: a key at 0.25 moves to 0.75.
            key.time = 1 - key.time;
            // Negating both tangents keeps each slope correct once time runs backwards.
            key.inTangent *= -1;
            key.outTangent *= -1;
            newCurve.AddKey(key);
        }
        curve = newCurve;
        bFlip = !bFlip;
    }

    public void Init()
    {
        // Both curves go from value 1 at time 0 to value 0 at time 1, so the unflipped curve fades
        // the cutoff down.
        if (bEaseInOut)
            curve = AnimationCurve.EaseInOut(0f, 1f, 1f, 0f);
        else
            curve = AnimationCurve.Linear(0f, 1f, 1f, 0f);

        float width = mCamera.pixelWidth;
        float height = mCamera.pixelHeight;
        // A 1920x1080 camera gives s = 1.777, which widens and heightens the quad equally; a
        // portrait camera clamps s to 1.
        float s = Mathf.Max(width / height, 1f);
        panel.localScale = new Vector3(s, s, 1);
    }
}
