/*
 * Plays this object's particle system only while the current game area is one of mAreas. Awake
 * applies TransferManager's current area at once and then follows MOE_SET_AREA events; an empty
 * mAreas keeps the particles stopped.
 */
using UnityEngine;

public class PlaySSEffectX : MonoBehaviour
{

    public int[] mAreas;
    private ParticleSystem mps;

    void Awake()
    {
        UnifiedChange.ResetShader(transform);
        mps = GetComponent<ParticleSystem>();
        // Called directly so the effect is in the right state before any area event arrives.
        HandleAfterSetArea(TransferManager.Instance.currGameArea, null);
        EventManager.AddEventListener("MOE_SET_AREA", HandleAfterSetArea);
    }

    void OnDestroy()
    {
        EventManager.RemoveEventListener("MOE_SET_AREA", HandleAfterSetArea);
    }

    void HandleAfterSetArea(object sender, InfoEventArgs info)
    {
        if (CheckShow((GameAreaType)sender))
            mps.Play();
        else
            mps.Stop();
    }

    bool CheckShow(GameAreaType gArea)
    {
        for (int i = 0; i < mAreas.Length; i++)
            if ((int)gArea == mAreas[i])
                return true;
        return false;
    }
}
