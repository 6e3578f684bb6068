/// <summary>
/// Battle music and battle sound effects.
/// </summary>
public enum BattleSound
{
    CombatMusic,
    /// <summary>
    /// BattleSucess plays on a win; CombatMusic plays when a battle starts.
    /// </summary>
    BattleSucess,
    SJSS,
    SkillAttUp,
    SkillAttDown,
}
