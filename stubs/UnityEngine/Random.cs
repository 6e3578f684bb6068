// Stand-in for UnityEngine.Random: a seedable generator.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        /// <summary>A float in [0, 1].</summary>
        public static float value { get { return (float)rng.NextDouble(); } }

        /// <summary>An int in [min, max) (max when min == max).</summary>
        public static int Range(int min, int max) { return min >= max ? min : rng.Next(min, max); }

        /// <summary>A float in [min, max].</summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }
}
