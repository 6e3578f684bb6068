/*
 * Sizes the object from its texture at 512 pixels per unit times scale. Adjust works from the
 * shared material. UpdateTex sets the texture on the object's own material and raises the object
 * by half its scaled height above the pivot.
 */
using UnityEngine;

public class ScaleAdjustX : MonoBehaviour
{

    public float scale = 1f;

    [ContextMenu("Adjust")]
    public void Adjust()
    {
        float basePixelByUnit = 512f;
        Texture tex = GetComponent<Renderer>().sharedMaterial.mainTexture;
        float scaleX = tex.width / basePixelByUnit;
        float scaleY = tex.height / basePixelByUnit;
        transform.localScale = new Vector3(scaleX * scale, scaleY * scale, 1f);
    }

    public void UpdateTex(Texture tex, Transform pivot)
    {
        GetComponent<Renderer>().material.mainTexture = tex;
        float basePixelByUnit = 512f;
        float scaleX = tex.width / basePixelByUnit;
        float scaleY = tex.height / basePixelByUnit;
        transform.localScale = new Vector3(scaleX * scale, scaleY * scale, 1f);
        Vector3 pos = pivot.position;
        transform.position = new Vector3(pos.x, pos.y + scaleY * scale * 0.5f, pos.z);
        // Example: 1024×512 with scale 1 gives scale 2×1 and a center 0.5 above the pivot, then a
        // local z shift of -0.1.
        transform.localPosition -= new Vector3(0f, 0f, 0.1f);
    }

}
