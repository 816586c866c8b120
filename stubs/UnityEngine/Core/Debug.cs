// Stand-in for Unity's UnityEngine.Debug: the log, written to the console and handed to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Formats each message and hands it to Output and the log events. The context argument is
    /// dropped, and isDebugBuild is fixed at false, unlike Unity, which reports the build type.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        /// Where log lines go; the host or a test may point it elsewhere.
        public static Action<string> Output = Console.WriteLine;

        public static bool isDebugBuild => false;

        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception);

        public static void Assert(bool condition, object message)
        {
            if (!condition) Write(LogType.Assert, message);
        }

        static void Write(LogType type, object message)
        {
            var text = message is Exception e ? $"{e.GetType().Name}: {e.Message}" : message?.ToString() ?? "Null";
            var trace = message is Exception ex ? ex.StackTrace ?? "" : "";
            Output?.Invoke(type == LogType.Log ? text : $"[{type}] {text}" + (trace.Length > 0 ? "\n" + trace : ""));
            Application.RaiseLog(text, trace, type);
        }
    }
}
