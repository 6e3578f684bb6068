/// <summary>
/// The sprite of a skill's attribute.
/// </summary>
public static class BattleAttributeUtil
{
    public static string GetIconName(int attribute)
    {
        return "icon_" + AttIconName.names[attribute];
    }
}
