using System;
using UnityEngine;

/// <summary>
/// The activities panel.
/// </summary>
public class UIActivities : MonoBehaviour
{
    public void Open(Action onClose)
    {
        throw new System.NotImplementedException();
    }
}
