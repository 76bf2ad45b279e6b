// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
using System;

namespace UnityEngine
{
    public class Logger
    {
        public bool logEnabled { get; set; } = true;

        public void Log(object message)
        {
            if (logEnabled) Console.WriteLine(message ?? "Null");
        }
    }

    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();

        static Debug() { Engine.Resetting += () => unityLogger.logEnabled = true; }

        public static void Log(object message) { unityLogger.Log(message); }
        /// <summary>
        /// Warnings and errors print as prefixed plain lines, without Unity's log types.
        /// </summary>
        public static void LogWarning(object message) { unityLogger.Log("Warning: " + message); }
        public static void LogError(object message) { unityLogger.Log("Error: " + message); }
        public static void LogFormat(string format, params object[] args) { unityLogger.Log(string.Format(format, args)); }
    }
}
