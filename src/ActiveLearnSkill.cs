/// <summary>
/// Serializable pair of a required level and a skill id.
/// </summary>
[System.Serializable]
public class ActiveLearnSkill
{
    public int levelNeed;
    public int skillId;
}
