// Stand-in for UnityEngine's Time, advanced by EngineHost.Tick (Unity is not available here).
namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;

        public static float deltaTime { get; private set; }

        public static float time => (float)timeAsDouble;

        public static double timeAsDouble { get; private set; }

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => scale;
            set => scale = value < 0f ? 0f : value;
        }

        internal static void Advance(float realDelta)
        {
            frameCount++;
            // No cap is applied here, unlike Unity, which limits deltaTime to
            // Time.maximumDeltaTime.
            deltaTime = realDelta * scale;
            timeAsDouble += deltaTime;
        }

        internal static void Reset()
        {
            scale = 1f;
            deltaTime = 0f;
            timeAsDouble = 0d;
            frameCount = 0;
        }
    }
}
