/*
 * Shifts this renderer's material queue by queueOffset once, relative to its current value.
 */
using UnityEngine;

public class ResetRenderQ : MonoBehaviour
{
    public int queueOffset;

    void Start()
    {
        GetComponent<Renderer>().material.renderQueue += queueOffset;
    }
}
