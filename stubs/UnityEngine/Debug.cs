// Stand-in for UnityEngine.Debug: writes to the console and to Application's log callback.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The quiet switch, which Unity's Debug lacks, mutes only the console; the log callback still
    /// gets every message.
    /// </summary>
    public static class Debug
    {
        public static bool quiet;

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception e) { Write(LogType.Exception, e); }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            if (!quiet) Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
            Application.Report(text, type == LogType.Log ? "" : Environment.StackTrace, type);
        }
    }
}
