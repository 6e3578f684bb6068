/// <summary>
/// The fonts the UI labels use.
/// </summary>
public enum FontType
{
    Normal,
    Title,
}
