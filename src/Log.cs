/*
 * Static logging front end: each public LogE, LogI or LogW call captures the caller's stack and
 * hands the type, tag, color and optional battle frame to the shared LogManager, which stores the
 * entry and broadcasts it. Every public method carries Conditional("ENABLE_LOG"). Without that
 * symbol the compiler drops the calls entirely, including the evaluation of their arguments. The
 * private Print overloads differ only in which LogManager.AddLog overload they reach, and the
 * battle-frame ones always pass printConsole false. The overlay also uses _Color2String to build
 * its rich-text color tags.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Sirenix.OdinInspector;
using System.Text;
using BRIVETO.Logging;

public class Log
{
    /// <summary>
    /// Number of frames to skip so that the first recorded frame is the caller. Frame 0 is
    /// GetFrameInfo, 1 is Print, 2 is the public LogX method and 3 is the code that logged. When
    /// Print or LogX is inlined there are fewer, so GetFrameInfo also skips any frame of Log.
    /// </summary>
    private static readonly int STACK_FRAME_START = 3;

    /// <summary>
    /// Shared scratch buffer for the formatting LogI overload. It is reset at the start of each
    /// call, so its contents only hold until the next call.
    /// </summary>
    static StringBuilder _sb = new StringBuilder();

    /// <summary>
    /// There is no printConsole flag here, but LogManager still echoes warnings and errors to the
    /// Unity console because AddLog always does so for those types.
    /// </summary>
    private static void Print(LogType type, string tag, string log)
    {
        List<LogFrame> frameInfo = GetFrameInfo(STACK_FRAME_START);
        LogManager.Instance.AddLog(frameInfo, type, LogColor.Default, tag, log);
    }

    private static void Print(bool printConsole, LogType type, string tag, string log)
    {
        List<LogFrame> frameInfo = GetFrameInfo(STACK_FRAME_START);
        LogManager.Instance.AddLog(printConsole, frameInfo, type, LogColor.Default, tag, log);
    }

    /// <summary>
    /// The battle frame number is stored on the entry, and console echo stays off unless the type
    /// is warning or error.
    /// </summary>
    private static void Print(int battleFrame, LogType type, string tag, string log)
    {
        List<LogFrame> frameInfo = GetFrameInfo(STACK_FRAME_START);
        LogManager.Instance.AddLog(false, battleFrame, frameInfo, type, LogColor.Default, tag, log);
    }

    private static void Print(bool printConsole, LogColor color, LogType type, string tag, string log)
    {
        List<LogFrame> frameInfo = GetFrameInfo(STACK_FRAME_START);
        LogManager.Instance.AddLog(printConsole, frameInfo, type, color, tag, log);
    }

    private static void Print(LogColor color, LogType type, string tag, string log)
    {
        List<LogFrame> frameInfo = GetFrameInfo(STACK_FRAME_START);
        LogManager.Instance.AddLog(frameInfo, type, color, tag, log);
    }

    private static void Print(int battleFrame, LogColor color, LogType type, string tag, string log)
    {
        List<LogFrame> frameInfo = GetFrameInfo(STACK_FRAME_START);
        LogManager.Instance.AddLog(false, battleFrame, frameInfo, type, color, tag, log);
    }

    /// <summary>
    /// Walks a fresh StackTrace with file info from stackFrameStart out to the outermost frame,
    /// copying type names, file, method and line into LogFrame objects. Element 0 is the logging
    /// caller, which the overlay and console output read. File and line come from debug symbols,
    /// and without them they come back as null and 0.
    /// </summary>
    private static List<LogFrame> GetFrameInfo(int stackFrameStart)
    {
        List<LogFrame> logFrames = new List<LogFrame>();

        StackTrace stackTrace = new StackTrace(true);
        int fc = stackTrace.FrameCount;
        while (stackFrameStart > 0 && stackTrace.GetFrame(stackFrameStart - 1)?.GetMethod()?.DeclaringType != typeof(Log))
            stackFrameStart--;
        for (int i = stackFrameStart; i < fc; i++)
        {
            StackFrame stackFrame = stackTrace.GetFrame(i);
            var method = stackFrame.GetMethod();
            var type = method?.ReflectedType;

            string reflectedTypeFullname = type?.FullName;
            string reflectedTypeName = type?.Name;
            string file = stackFrame.GetFileName();
            string function = method?.Name;
            int line = stackFrame.GetFileLineNumber();

            LogFrame logFrame = new LogFrame();
            logFrame._reflectedTypeFullname = reflectedTypeFullname;
            logFrame._reflectedTypeName = reflectedTypeName;
            logFrame._file = file;
            logFrame._function = function;
            logFrame._line = line;
            logFrames.Add(logFrame);
            
        }

        return logFrames;
    }

    /// <summary>
    /// Returns only the opening rich-text tag, so the caller must append "&lt;/color&gt;". Default
    /// and any unlisted value give an empty string, so no tag is emitted.
    /// </summary>
    public static string _Color2String(LogColor color)
    {
        switch (color)
        {
            case LogColor.Red:
                return "<color=#CA5555FF>";
            case LogColor.DarkRed:
                return "<color=#C0392B>";
            case LogColor.DarkOrange:
                return "<color=#CD6600>";
            case LogColor.DarkCyan:
                return "<color=#007b7b>";
            case LogColor.DarkGreen:
                return "<color=#006400>";
            case LogColor.DarkYellow:
                return "<color=#B2B200>";
            case LogColor.DarkBlue:
                return "<color=#000080>";
            case LogColor.DarkMagenta:
                return "<color=#800080>";
        }
        return string.Empty;
    }

    /// <summary>
    /// The ping sample goes straight to LogManager's ping listeners and is not stored as a log
    /// entry.
    /// </summary>
    [Conditional("ENABLE_LOG")]
    public static void LogPing(int milisec)
    {
        LogManager.Instance.AddPing(milisec);
    }

    //
    // Error
    //
    [Conditional("ENABLE_LOG")]
    public static void LogE(string log)
    {
        Print(LogType.Error, string.Empty, log);
    }

    [Conditional("ENABLE_LOG")]
    public static void LogE(string tag, string log)
    {
        Print(LogType.Error, tag, log);
    }

    /// <summary>
    /// The condition is tested inside the method, so the caller still builds the message string
    /// whenever ENABLE_LOG is defined.
    /// </summary>
    [Conditional("ENABLE_LOG")]
    public static void LogIfE(bool condition, string tag, string log)
    {
        if (condition)
        {
            Print(LogType.Error, tag, log);
        }
    }

    [Conditional("ENABLE_LOG")]
    public static void LogIfE(bool condition, int battleFrame, string tag, string log)
    {
        if (condition)
        {
            Print(battleFrame, LogType.Error, tag, log);
        }
    }

    //
    // Log Info
    //
    [Conditional("ENABLE_LOG")]
    public static void LogI(string tag, string log, params object[] logs)
    {
        // Builds the message from log followed by each extra argument. A UnityEngine.Color
        // argument opens a color span that colors everything after it and closes any previous
        // span. Example: LogI(tag, "hp ", Color.red, 5) gives "hp <color=#FF0000>5</color>".
        _sb.Length = 0;
        _sb.Append(log);
        bool hasColor = false;
        for (int i = 0, c = logs.Length; i < c; ++i)
        {
            var o = logs[i];
            if (o is UnityEngine.Color)
            {
                string colorString = UnityEngine.ColorUtility.ToHtmlStringRGB((UnityEngine.Color)o);
                if (hasColor)
                {
                    _sb.Append("</color>");
                }
                _sb.Append("<color=#");
                _sb.Append(colorString);
                _sb.Append(">");
                hasColor = true;
            }
            else
            {
                _sb.Append(o);
            }
        }

        // Closes the last open span so the text shown by the overlay stays balanced.
        if (hasColor)
        {
            _sb.Append("</color>");
        }

        Print(LogType.Info, tag, _sb.ToString());
    }

    [Conditional("ENABLE_LOG")]
    public static void LogI(string log)
    {
        Print(LogType.Info, string.Empty, log);
    }

    [Conditional("ENABLE_LOG")]
    public static void LogI(string tag, string log)
    {
        Print(LogType.Info, tag, log);
    }

    [Conditional("ENABLE_LOG")]
    public static void LogI(int frameBattle, string tag, string log)
    {
        Print(frameBattle, LogType.Info, tag, log);
    }

    [Conditional("ENABLE_LOG")]
    public static void LogI(bool printConsole, string tag, string log)
    {
        Print(printConsole, LogType.Info, tag, log);
    }

    [Conditional("ENABLE_LOG")]
    public static void LogI(bool printConsole, LogColor color, string tag, string log)
    {
        Print(printConsole, color, LogType.Info, tag, log);
    }
    
    [Conditional("ENABLE_LOG")]
    public static void LogI(LogColor color, string tag, string log)
    {
        Print(color, LogType.Info, tag, log);
    }

    [Conditional("ENABLE_LOG")]
    public static void LogI(int frameBattle, LogColor color, string tag, string log)
    {
        Print(frameBattle, color, LogType.Info, tag, log);
    }

    [Conditional("ENABLE_LOG")]
    public static void LogIfI(bool condition, string tag, string log)
    {
        if (condition)
        {
            Print(LogType.Info, tag, log);
        }
    }

    [Conditional("ENABLE_LOG")]
    public static void LogIfI(bool condition, int frameBattle, string tag, string log)
    {
        if (condition)
        {
            Print(frameBattle, LogType.Info, tag, log);
        }
    }

    //
    // Warning
    //
    [Conditional("ENABLE_LOG")]
    public static void LogW(string log)
    {
        Print(LogType.Warning, string.Empty, log);
    }

    [Conditional("ENABLE_LOG")]
    public static void LogW(string tag, string log)
    {
        Print(LogType.Warning, tag, log);
    }

    [Conditional("ENABLE_LOG")]
    public static void LogW(int battleFrame, string tag, string log)
    {
        Print(battleFrame, LogType.Warning, tag, log);
    }

    [Conditional("ENABLE_LOG")]
    public static void LogW(bool printConsole, string tag, string log)
    {
        Print(printConsole, LogType.Warning, tag, log);
    }
    
    [Conditional("ENABLE_LOG")]
    public static void LogIfW(bool condition, string tag, string log)
    {
        if (condition)
        {
            Print(LogType.Warning, tag, log);
        }
    }

    [Conditional("ENABLE_LOG")]
    public static void LogIfW(bool condition, int battleFrame, string tag, string log)
    {
        if (condition)
        {
            Print(battleFrame, LogType.Warning, tag, log);
        }
    }
}
