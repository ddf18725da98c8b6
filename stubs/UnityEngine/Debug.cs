// Stand-in for Unity's UnityEngine.Debug: the console is stdout, one line per message with its level.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild => true;
        static void Write(string level, object message) => Console.WriteLine("[" + level + "] " + (message ?? "Null"));
        public static void Log(object message) => Write("Log", message);
        /// <summary>
        /// The context object is dropped, whereas Unity's console uses it to select that object.
        /// </summary>
        public static void Log(object message, Object context) => Write("Log", message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogWarning(object message, Object context) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);
        public static void LogError(object message, Object context) => Write("Error", message);
        public static void LogException(Exception exception) => Write("Exception", exception);
    }
}
