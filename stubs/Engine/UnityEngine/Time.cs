// Stand-in for Unity's Time: every frame is 1/60 s of game time, so runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameSeconds = 1f / 60f;

        public static float deltaTime { get; set; }
        public static float unscaledDeltaTime { get; set; }
        public static float fixedUnscaledDeltaTime { get { return FrameSeconds; } }
        public static float time { get; set; }
        public static float realtimeSinceStartup { get; set; }
        public static int frameCount { get; set; }
        public static float timeScale { get; set; } = 1f;

        // Advances the clocks by one frame.
        internal static void Tick()
        {
            frameCount++;
            unscaledDeltaTime = FrameSeconds;
            deltaTime = FrameSeconds * timeScale;
            time += deltaTime;
            realtimeSinceStartup += FrameSeconds;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
