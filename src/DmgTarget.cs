using System.Collections.Generic;

/// <summary>
/// A target of a skill and the hits it takes.
/// </summary>
public class DmgTarget
{
    public LeftPairTarget target;
    /// <summary>
    /// BattleMgr reads only the first hit of the first target.
    /// </summary>
    public List<SkillDmg> skDmgs = new List<SkillDmg>();
}
