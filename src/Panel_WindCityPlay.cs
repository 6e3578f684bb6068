using System;
using UnityEngine;

/// <summary>
/// The wind tower's floor selector.
/// </summary>
public class Panel_WindCityPlay : MonoBehaviour
{
    public void Show(Action onClose)
    {
        throw new System.NotImplementedException();
    }
}
