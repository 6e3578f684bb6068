/*
 * Time helpers for daily refresh points and epoch timestamps. FindNextDate finds the first
 * configured [hour, minute, second] time after a given moment, and Cross tests whether a moment is
 * still before it. GetTimeStamp and GetWorldDate convert between DateTime and strings measured
 * from the 1970 epoch in local time. The callback overload of GetTimeStamp fetches a timestamp
 * over HTTP, or passes null when there is no network.
 */
using System.Text;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class DateTimeHelper
{
    /// <summary>
    /// True while cur is still before the next refresh point after old. With times 8:00 and 18:00
    /// and old at 12:30, cur at 17:00 gives true and cur at 18:05 gives false.
    /// </summary>
    public static bool Cross(DateTime cur, DateTime old, List<int[]> times)
    {
        return DateTime.Compare(cur, FindNextDate(old, times)) < 0;
    }

    /// <summary>
    /// Each entry is [h, m, s] and the list must be ascending and non-empty. The result is the
    /// first entry strictly later than old's time of day, or the first entry on the next day. Old
    /// 12:30 gives 18:00 the same day; old 19:00 gives 8:00 the next day.
    /// </summary>
    public static DateTime FindNextDate(DateTime old, List<int[]> times)
    {
        List<long> seconds = new List<long>();
        int[] time;
        for (int i = 0, count = times.Count; i < count; ++i)
        {
            time = times[i];
            seconds.Add(time[0] * 3600 + time[1] * 60 + time[2]);
        }

        long cur = old.Hour * 3600 + old.Minute * 60 + old.Second;
        int index = -1;
        for (int i = 0, count = seconds.Count; i < count; ++i)
        {
            if (cur < seconds[i])
            {
                index = i;
                break;
            }
        }

        bool nextDay = false;
        if (index == -1)
        {
            index = 0;
            nextDay = true;
        }

        time = times[index];
        DateTime ret = new DateTime(old.Year, old.Month, old.Day, time[0], time[1], time[2]);
        if (nextDay)
            ret = ret.AddDays(1);

        // Makes sure the result never falls before old.
        while (DateTime.Compare(ret, old) < 0)
            ret = ret.AddDays(1);

        return ret;
    }

    public static string GetTimeStamp(DateTime dt)
    {
        // Whole seconds between dt and the local-time equivalent of 1970-01-01, rounded and
        // returned as a string.
        return Math.Round((dt - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalSeconds).ToString();
    }

    public static DateTime GetWorldDate(string timeStamp)
    {
        string result = timeStamp;
        if (string.IsNullOrEmpty(result))
        {
            result = "0";
        }
        StringBuilder builder = new StringBuilder(result);
        // Right-pads with zeros to 17 digits and treats the number as TimeSpan ticks. For example,
        // "1500000000" becomes 15000000000000000 ticks. A null or empty input becomes "0" and is
        // padded to zero ticks, which is the epoch itself.
        while (builder.Length < 17)
        {
            builder.Append("0");
        }
        long usec = long.Parse(builder.ToString());
        TimeSpan ts = new TimeSpan(usec);
        return TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).Add(ts);
    }

    public static void GetTimeStamp(Action<string> setTimeStamp)
    {
        // 无网络直接返回
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (null != setTimeStamp)
            {
                // With no network the callback still runs, with null, so callers always get an
                // answer.
                setTimeStamp.Invoke(null);
            }
            return;
        }

        Action wait = delegate ()
        {
            LogicHelper.WWWForTimeOut("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1", 5000, setTimeStamp);
        };
        // The request starts a frame later with a 5000 timeout, and LogicHelper.WWWForTimeOut
        // hands its result to setTimeStamp.
        LogicHelper.WaitOneFrame(wait);
    }
}
