// Stand-in for UnityEngine.Time: the frame loop's clock, advanced by Engine with a fixed step.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime { get { return Engine.deltaTime * timeScale; } }
        public static float time { get; internal set; }
        /// <summary>
        /// This grows by the fixed step each frame here, not by wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}
