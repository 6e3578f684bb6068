/*
 * One skill row from the skill table, with localization lookups for its name and description.
 * GetSkillData builds a fresh SkillData whose PP starts at the row's times.
 */
using System;

/// <summary>
/// A skill in the data table.
/// </summary>
[Serializable]
public class SkillDataInDB
{
    public int hashId;
    public string nameKey;
    public string descKey;
    public int attribute;
    public DamageType damageType;
    public int power;
    public int times;
    public string fxName;

    public string GetName()
    {
        return Localization.Get(nameKey);
    }

    public string GetDesc()
    {
        return Localization.Get(descKey);
    }

    public bool HasFx()
    {
        return !string.IsNullOrEmpty(fxName);
    }

    public SkillData GetSkillData()
    {
        return new SkillData() { hashId = hashId, times = times };
    }
}
