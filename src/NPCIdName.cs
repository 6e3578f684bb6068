/// <summary>
/// The name keys of the story's NPCs.
/// </summary>
public static class NPCIdName
{
    public const string k10003 = "k10003";
    public const string k10006 = "k10006";
    public const string k10007 = "k10007";
    public const string k10008 = "k10008";
    public const string k10016 = "k10016";
    public const string k10031 = "k10031";
    public const string k10106 = "k10106";
    public const string k11053 = "k11053";
    public const string k12119 = "k12119";
}
