// Stand-in for UnityEngine.Random: a seedable generator.
namespace UnityEngine
{
    public static class Random
    {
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

        public static float value
        {
            get { return (float)sRandom.NextDouble(); }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = Range(0f, 2f * Mathf.PI);
                float r = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r);
            }
        }
    }
}
