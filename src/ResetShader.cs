/*
 * Re-resolves shaders on this object and all its descendants each time it is enabled.
 */
using UnityEngine;

public class ResetShader : MonoBehaviour
{
    void OnEnable()
    {
        UnifiedChange.ResetShader(transform);
    }
}
