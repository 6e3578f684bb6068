using System.Collections.Generic;

/// <summary>
/// What a side does in a turn: a skill, a catch, an item, a switch or running away, and what it did.
/// </summary>
public class BattleAction
{
    public MainAction mainAction;
    public LeftPairTarget actioner;
    public LeftPairTarget target;
    public int skillId;
    public int itemId;
    public List<DmgTarget> dmgTargets = new List<DmgTarget>();

    /// <summary>
    /// The tutorial's scripted hit: the target takes exactly this damage.
    /// </summary>
    public void CaculateSkillForTutorial(int damage)
    {
        throw new System.NotImplementedException();
    }

    public SkillFxInfo GetSkillFxInfo()
    {
        throw new System.NotImplementedException();
    }
}
