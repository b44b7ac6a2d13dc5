// Part of the engine stand-in: Debug.Log* to standard output and to the registered log callback.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Debug
    {
        static bool inCallback;

        /// <summary>
        /// This stub always gives true. Unity gives true only in the editor and in development
        /// builds, and false in release players.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace ?? "");
        }


        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine("[" + type + "] " + text);
            Application.LogCallback callback = Application.logCallback;
            if (callback == null || inCallback) return;
            inCallback = true;
            try { callback(text, stackTrace ?? new StackTrace(2, true).ToString(), type); }
            finally { inCallback = false; }
        }
    }
}
