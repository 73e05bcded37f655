// Stand-in for Unity's Debug and its logger: each message is printed to Engine.Runtime.Out as one
// "[log] ..." / "[warning] ..." / "[error] ..." / "[exception] ..." line and kept for the player's `log`
// command. unityLogger.logEnabled = false silences all but exceptions (kept so failures stay visible).
using System;
using System.Collections.Generic;
using Engine;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        private sealed class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        private static readonly List<string> _lines = new List<string>();

        public static ILogger unityLogger { get; } = new Logger();

        // The messages so far, as printed.
        public static List<string> Lines { get { lock (_lines) return new List<string>(_lines); } }

        public static void Log(object message) { Write("log", message); }
        public static void LogWarning(object message) { Write("warning", message); }
        public static void LogError(object message) { Write("error", message); }
        public static void LogException(Exception exception) { Write("exception", exception); }
        public static void LogFormat(string format, params object[] args) { Write("log", string.Format(format, args)); }

        private static void Write(string level, object message)
        {
            if (!unityLogger.logEnabled && level != "exception")
            {
                return;
            }
            string line = "[" + level + "] " + message;
            lock (_lines)
            {
                _lines.Add(line);
                Runtime.Out.WriteLine(line);
            }
        }

        internal static void Clear()
        {
            lock (_lines)
            {
                _lines.Clear();
            }
            unityLogger.logEnabled = true;
        }
    }
}
