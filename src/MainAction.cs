/// <summary>
/// What a battle action does.
/// </summary>
public enum MainAction
{
    Skill,
    Catch,
    Recover,
    Switch,
    Runaway,
}
