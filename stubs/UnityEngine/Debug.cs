// Stand-in for the game engine: the log, written line by line to EngineHost.log with its level.
namespace UnityEngine {
    public static class Debug {
        static void Write(string level, string text) => EngineHost.log?.Invoke("[" + level + "] " + text);
        static string Text(object message) => message?.ToString() ?? "Null";

        public static void Log(object message) => Write("Log", Text(message));
        /// <summary>
        /// The context is ignored; Unity links the log entry to it.
        /// </summary>
        public static void Log(object message, Object context) => Write("Log", Text(message));
        public static void LogWarning(object message) => Write("Warning", Text(message));
        public static void LogWarning(object message, Object context) => Write("Warning", Text(message));
        public static void LogError(object message) => Write("Error", Text(message));
        public static void LogError(object message, Object context) => Write("Error", Text(message));
    }
}
