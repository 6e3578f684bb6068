/*
 * Shows a battle message in the fighting panel when one is open, then calls done after showTime
 * seconds. Without a callback, nothing waits.
 */
using System;

/// <summary>
/// The battle's message box.
/// </summary>
public static class BattleMsg
{
    public const float showTime = 0.6f;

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
