/*
 * On Awake, passes this transform to UnifiedChange.ResetShader; batholithTex is a serialized
 * texture slot.
 */
using UnityEngine;

public class FightBG : MonoBehaviour
{
    public Texture batholithTex;

    void Awake()
    {
        UnifiedChange.ResetShader(transform);
    }
}
