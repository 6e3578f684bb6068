/*
 * Runs callbacks later on Unity's frame loop. Each public wait starts a coroutine on a hidden
 * runner object, which is created the first time one is needed and kept across scene loads, so
 * pending waits are not cut short by a scene change.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Waits and callbacks on the frame loop.
/// </summary>
public static class LogicHelper
{
    private class Runner : MonoBehaviour { }

    private static Runner runner;

    private static void Run(IEnumerator routine)
    {
        if (runner == null)
        {
            // The runner is created lazily and only once; later calls reuse it.
            runner = new GameObject("LogicHelper").AddComponent<Runner>();
            UnityEngine.Object.DontDestroyOnLoad(runner.gameObject);
        }
        runner.StartCoroutine(routine);
    }

    public static void ExcuteCB(Action cb)
    {
        if (cb != null)
        {
            cb();
        }
    }

    public static void WaitOneFrame(Action cb)
    {
        Run(WaitIn(null, cb));
    }

    public static void WaitForSeconds(Action cb, float seconds)
    {
        Run(WaitIn(new WaitForSeconds(seconds), cb));
    }

    private static IEnumerator WaitIn(object wait, Action cb)
    {
        // Yielding null waits exactly one frame; a WaitForSeconds waits that long.
        yield return wait;
        ExcuteCB(cb);
    }

    public static void WaitUntil(Func<bool> condition, Action cb)
    {
        Run(WaitUntilIn(condition, cb));
    }

    private static IEnumerator WaitUntilIn(Func<bool> condition, Action cb)
    {
        // The condition is checked at once and then once per frame, so a condition that is already
        // true calls back without waiting a frame.
        while (!condition())
        {
            yield return null;
        }
        ExcuteCB(cb);
    }

    public static void WaitForTimeOut(Func<bool> condition, float timeOut, Action<bool> cb)
    {
        Run(WaitForTimeOutIn(condition, timeOut, cb));
    }

    private static IEnumerator WaitForTimeOutIn(Func<bool> condition, float timeOut, Action<bool> cb)
    {
        // The callback receives true on timeout. For example, with timeOut 2 and a condition that
        // never holds, cb(true) comes after about 2 seconds; a condition already true gives
        // cb(false) with no wait.
        float end = Time.time + timeOut;
        bool done = condition();
        while (!done && Time.time < end)
        {
            yield return null;
            done = condition();
        }
        cb(!done);
    }

    public static void WWWForTimeOut(string url, int timeOutMs, Action<string> cb)
    {
        Run(WWWForTimeOutIn(url, timeOutMs, cb));
    }

    private static IEnumerator WWWForTimeOutIn(string url, int timeOutMs, Action<string> cb)
    {
        WWW www = new WWW(url);
        // The timeout is in milliseconds, so 1500 gives 1.5 seconds. The callback gets null on a
        // timeout or an error, and the text otherwise.
        float end = Time.time + timeOutMs / 1000f;
        while (!www.isDone && Time.time < end)
        {
            yield return null;
        }
        cb(www.isDone && string.IsNullOrEmpty(www.error) ? www.text : null);
        www.Dispose();
    }
}
