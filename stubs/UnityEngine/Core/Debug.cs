// Stand-in for Unity's engine (UnityEngine): Debug and its logger; messages go to standard output.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public interface ILogger
    {
    }

    public sealed class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        static readonly Logger s_Logger = new Logger();
        static readonly object s_Lock = new object();

        internal static void Write(LogType type, object message, string stackTrace = "")
        {
            if (!s_Logger.logEnabled) return;
            string text = message == null ? "Null" : message.ToString();
            string line = type switch
            {
                LogType.Warning => "[Warning] " + text,
                LogType.Error => "[Error] " + text,
                LogType.Assert => "[Assert] " + text,
                LogType.Exception => "[Exception] " + text,
                _ => text,
            };
            // Every message goes to standard output with a prefix and the stack trace is never
            // printed, unlike Unity, whose log shows stack traces.
            lock (s_Lock) Console.Out.WriteLine(line);
        }

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception, exception?.StackTrace ?? "");

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void ClearDeveloperConsole() { }
    }
}
