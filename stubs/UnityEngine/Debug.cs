// Stand-in for the Unity engine: Debug, the log written to the console.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        /// <summary>Every message logged, with its type (tests and the start program may listen).</summary>
        public static event Action<string, string, LogType> logged;

        static void Write(LogType type, object message, Object context, string stack = "")
        {
            string text = message is null ? "Null" : message.ToString();
            lock (typeof(Debug))
            {
                var w = type == LogType.Log ? Console.Out : Console.Error;
                // Here the context adds its name to the printed line; Unity keeps the text and
                // links the entry to the object.
                w.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + text + (context != null ? " (" + context.name + ")" : ""));
            }
            logged?.Invoke(text, stack, type);
        }
        public static void Log(object message) => Write(LogType.Log, message, null);
        public static void Log(object message, Object context) => Write(LogType.Log, message, context);
        public static void LogWarning(object message) => Write(LogType.Warning, message, null);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, context);
        public static void LogError(object message) => Write(LogType.Error, message, null);
        public static void LogError(object message, Object context) => Write(LogType.Error, message, context);
        public static void LogException(Exception e) => LogException(e, null);
        public static void LogException(Exception e, Object context) => Write(LogType.Exception, e, context, e?.StackTrace ?? "");
        /// <summary>
        /// Draw calls do nothing here; Unity draws these lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
