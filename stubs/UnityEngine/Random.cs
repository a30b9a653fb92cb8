// Stand-in for UnityEngine.Random: a seedable generator.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Starts from seed 0, so every run gives the same sequence until InitState is called;
        /// Unity seeds itself randomly at startup.
        /// </summary>
        private static System.Random sRandom = new System.Random(0);

        public static void InitState(int seed)
        {
            sRandom = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : sRandom.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)sRandom.NextDouble() * (max - min);
        }
    }
}
