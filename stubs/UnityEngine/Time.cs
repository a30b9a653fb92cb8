// Stand-in for UnityEngine.Time: fixed frame steps advanced by StubRuntime.Step.
namespace UnityEngine
{
    public static class Time
    {
        private static float sTimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return sTimeScale; }
            set { sTimeScale = value; }
        }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * sTimeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            unscaledTime += step;
            // Grows by the fixed step on each stepped frame rather than by wall-clock time as in
            // Unity, so it stands still between Step calls.
            realtimeSinceStartup += step;
        }

        internal static void ResetTime()
        {
            frameCount = 0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            unscaledTime = 0f;
            realtimeSinceStartup = 0f;
            timeSinceLevelLoad = 0f;
            sTimeScale = 1f;
        }

        internal static void SceneLoaded()
        {
            timeSinceLevelLoad = 0f;
        }
    }
}
