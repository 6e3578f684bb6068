/// <summary>
/// The mask shown over a pokemon when a skill changes its stats.
/// </summary>
public enum SkillMaskType
{
    Default,
    AbilityDown,
}
