/// <summary>
/// The damage one hit of a skill does to one target.
/// </summary>
public class SkillDmg
{
    public int damage;
    public bool critical;
    public bool missed;
    public float typeScale = 1f;
}
