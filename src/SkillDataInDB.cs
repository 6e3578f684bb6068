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
        throw new System.NotImplementedException();
    }

    public string GetDesc()
    {
        throw new System.NotImplementedException();
    }

    public bool HasFx()
    {
        throw new System.NotImplementedException();
    }

    public SkillData GetSkillData()
    {
        throw new System.NotImplementedException();
    }
}
