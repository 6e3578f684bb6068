// Stand-in for UnityEngine.SystemInfo: the renderer stand-in supports image effects.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static bool supportsImageEffects { get { return true; } }
    }
}
