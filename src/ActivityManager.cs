using UnityEngine;

/// <summary>
/// The activities (events) on offer.
/// </summary>
public class ActivityManager : MonoSingleton<ActivityManager>
{
    public void Init()
    {
        throw new System.NotImplementedException();
    }
}
