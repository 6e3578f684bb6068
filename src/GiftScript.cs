/// <summary>
/// The gift texture the update notice shows, unloaded when the notice closes.
/// </summary>
public static class GiftScript
{
    /// <summary>
    /// Static fields, so the values last for the whole process and are shared.
    /// </summary>
    public static string monster_image = string.Empty;
    public static int TexGroupId = 200;
}
