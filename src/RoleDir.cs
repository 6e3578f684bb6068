/// <summary>
/// The direction a role faces or moves.
/// </summary>
public enum RoleDir
{
    up,
    down,
    left,
    right,
    nullDir,
}
