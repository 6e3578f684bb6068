/*
 * Sizes the object from its texture at 350 pixels per unit and raises it by half its height above
 * offset. Example: a 700×350 texture gives scale 2×1 and y offset+0.5.
 */
using UnityEngine;

public class ScaleAdjust : MonoBehaviour
{

    public Vector3 offset;

    [ContextMenu("Adjust")]
    public void Adjust()
    {
        float basePixelByUnit = 350f;
        Texture tex = GetComponent<Renderer>().sharedMaterial.mainTexture;
        float scaleX = tex.width / basePixelByUnit;
        float scaleY = tex.height / basePixelByUnit;
        transform.localScale = new Vector3(scaleX, scaleY, 1f);
        transform.localPosition = new Vector3(offset.x, offset.y + scaleY * 0.5f, offset.z);
    }
}
