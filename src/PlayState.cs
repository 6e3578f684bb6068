/// <summary>
/// How the player moves.
/// </summary>
public enum PlayState
{
    idle,
    swim,
}
