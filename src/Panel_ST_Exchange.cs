using UnityEngine;

/// <summary>
/// The time-space tower's exchange shop panel.
/// </summary>
public class Panel_ST_Exchange : MonoBehaviour
{
    public void Show()
    {
        throw new System.NotImplementedException();
    }
}
