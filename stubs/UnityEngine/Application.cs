// Stand-in for UnityEngine.Application. persistentDataPath is the folder named by the environment
// variable GAME_PERSISTENT_PATH, else a folder under this user's local application data.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static LogCallback logCallback;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PokemonGame");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Reachability as this machine sees it: NotReachable only when no network interface is up.</summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                // HTTP_PROXY alone counts as reachable here, unlike Unity.
                return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() || Environment.GetEnvironmentVariable("HTTP_PROXY") != null
                    ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
        }

        /// <summary>
        /// Only logs the URL, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

        internal static void Report(string text, string stack, LogType type)
        {
            LogCallback cb = logCallback;
            if (cb != null) cb(text, stack, type);
        }
    }
}
