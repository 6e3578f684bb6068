using System;

/// <summary>
/// The battle's message box.
/// </summary>
public static class BattleMsg
{
    /// <summary>How long a message stays before done is called.</summary>
    public const float showTime = 0.6f;

    /// <summary>
    /// Shows a message of one side's doing (left: the player's).
    /// </summary>
    public static void Log(bool left, string text, Action done)
    {
        Log(text, done);
    }

    public static void Log(string text, Action done)
    {
        Panel_Fighting panel = Panel_Fighting.Instance;
        if (panel != null)
        {
            panel.ShowMessage(text);
        }
        if (done != null)
        {
            LogicHelper.WaitForSeconds(done, showTime);
        }
    }
}
