/// <summary>
/// The kind of battle, which decides its rules and rewards.
/// </summary>
public enum BattleMode
{
    /// <summary>
    /// FieldMonster is the only mode in which a catch can succeed.
    /// </summary>
    FieldMonster,
    Story,
    GodMonster,
    CopyBoss,
}
