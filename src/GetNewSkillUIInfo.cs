using System.Collections.Generic;

/// <summary>
/// A pokemon and the skills it learned in a battle, for the new-skill panel.
/// </summary>
public class GetNewSkillUIInfo
{
    /// <summary>
    /// BattleMgr adds one only when at least one skill was learned, so skillLearned is never empty
    /// there.
    /// </summary>
    public PokemonData target;
    public List<SkillData> skillLearned;
}
