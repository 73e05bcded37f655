// Stand-in for Unity's Debug (skeleton: the core engine work fills it in).
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
        public static void LogWarning(object message) { System.Console.WriteLine(message); }
        public static void LogError(object message) { System.Console.WriteLine(message); }
    }
}
