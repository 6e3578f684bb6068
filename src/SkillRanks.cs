using System;

/// <summary>
/// The stat stages a buff skill changes: on its user and on its target.
/// </summary>
[Serializable]
public class SkillRanks
{
    public int skillId;
    public ModifyRanks self = new ModifyRanks();
    public ModifyRanks target = new ModifyRanks();
}
