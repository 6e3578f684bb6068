using System;

/// <summary>
/// The battle's message box.
/// </summary>
public static class BattleMsg
{
    public static void Log(bool left, string text, Action done)
    {
        throw new System.NotImplementedException();
    }

    public static void Log(string text, Action done)
    {
        throw new System.NotImplementedException();
    }
}
