// Stand-in for the Unity engine's small enums.
namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public enum HideFlags { HideAndDontSave = 61 }
}
