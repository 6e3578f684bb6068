/*
 * When mArea is negative, this object's particle system plays at once. Otherwise it follows
 * MOE_SET_AREA events and plays only while the event's area equals mArea.
 */
using UnityEngine;

public class PlaySSEffect : MonoBehaviour
{
    public int mArea = -1;
    private ParticleSystem mps;

    void Awake()
    {
        UnifiedChange.ResetShader(transform);
        mps = GetComponent<ParticleSystem>();
        if (mArea < 0)
            mps.Play();
        else
            EventManager.AddEventListener("MOE_SET_AREA", HandleAfterSetArea);
    }

    void OnDestroy()
    {
        // This matches the condition in Awake, so mArea must stay on the same side of zero between
        // the two calls.
        if (mArea >= 0)
            EventManager.RemoveEventListener("MOE_SET_AREA", HandleAfterSetArea);
    }

    void HandleAfterSetArea(object sender, InfoEventArgs info)
    {
        if ((GameAreaType)sender == (GameAreaType)mArea)
            mps.Play();
        else
            mps.Stop();
    }
}
