// Part of the stand-in for the Unity engine: Debug, printing the log to the console and to the log callbacks.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, "[Log] ", message, null);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, "[Warning] ", message, null);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, "[Error] ", message, null);
        }

        internal static void LogException(Exception exception)
        {
            Write(LogType.Exception, "[Exception] ", exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
            Console.Out.WriteLine(exception.StackTrace);
        }

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the line in the editor's Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        private static void Write(LogType type, string prefix, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(prefix + text);
            if (Application.logCallback != null) Application.logCallback(text, stackTrace ?? Environment.StackTrace, type);
        }
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }
}
