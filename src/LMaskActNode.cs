/// <summary>
/// Serializable per-area saved state of the light mask's scale and power.
/// </summary>
[System.Serializable]
public class LMaskActNode
{
    public bool isActLMask;

    public float lmScale;

    public float lmPow;

    public int areaType;
}
