using System;

/// <summary>
/// A skill a pokemon has: its id and the PP (times) left.
/// </summary>
[Serializable]
public class SkillData
{
    public int hashId;
    public int times;

    public SkillDataInDB GetDatabase()
    {
        return SkillDataMgr.Instance.GetData(hashId);
    }

    public SkillData Clone()
    {
        return (SkillData)MemberwiseClone();
    }
}
