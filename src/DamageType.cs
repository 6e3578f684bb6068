/// <summary>
/// How a skill hurts: by attack/defence, by special attack/defence, or not at all.
/// </summary>
public enum DamageType
{
    Physical,
    Specific,
    /// <summary>
    /// Buff skills deal no damage and change ranks instead.
    /// </summary>
    Buff,
}
