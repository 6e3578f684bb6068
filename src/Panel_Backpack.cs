using UnityEngine;

/// <summary>
/// The bag panel.
/// </summary>
public class Panel_Backpack : MonoBehaviour
{
    public static bool OpenBPrec;
}
