using System;
using UnityEngine;

/// <summary>
/// Waits and callbacks on the frame loop.
/// </summary>
public static class LogicHelper
{
    public static void ExcuteCB(Action cb)
    {
        if (cb != null)
        {
            cb();
        }
    }

    public static void WaitOneFrame(Action cb)
    {
        throw new System.NotImplementedException();
    }

    public static void WaitForSeconds(Action cb, float seconds)
    {
        throw new System.NotImplementedException();
    }

    public static void WaitUntil(Func<bool> condition, Action cb)
    {
        throw new System.NotImplementedException();
    }

    public static void WaitForTimeOut(Func<bool> condition, float timeOut, Action<bool> cb)
    {
        throw new System.NotImplementedException();
    }

    public static void WWWForTimeOut(string url, int timeOutMs, Action<string> cb)
    {
        throw new System.NotImplementedException();
    }
}
