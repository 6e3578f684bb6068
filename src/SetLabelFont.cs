using UnityEngine;

/// <summary>
/// Marks a panel whose labels set their own font (UI tooling).
/// </summary>
public class SetLabelFont : MonoBehaviour
{
}
