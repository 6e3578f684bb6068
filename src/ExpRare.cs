/// <summary>
/// An experience curve.
/// </summary>
public enum ExpRare
{
    A,
}
