/// <summary>
/// What a render-queue node orders.
/// </summary>
public enum RQCType
{
    Root,
    UIPanel,
    UITexture,
    Effect,
}
