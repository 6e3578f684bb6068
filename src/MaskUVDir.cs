/// <summary>
/// The direction a mask effect scrolls.
/// </summary>
public enum MaskUVDir
{
    Top,
    Bottom,
    Left,
    Right,
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight,
}
