// Stand-in for Unity's Time (skeleton: the core engine work fills it in).
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; set; }
        public static float unscaledDeltaTime { get; set; }
        public static float time { get; set; }
        public static float unscaledTime { get; set; }
        public static float realtimeSinceStartup { get; set; }
        public static int frameCount { get; set; }
        public static float timeScale { get; set; } = 1f;
    }
}
