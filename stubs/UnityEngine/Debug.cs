// Stand-in of the Unity engine (UnityEngine): the log goes to standard output and to the registered log callback.
using System;

namespace UnityEngine
{
    public class Debug
    {
        public static void Log(object message)
        {
            Write(message, LogType.Log, "");
        }

        public static void LogWarning(object message)
        {
            Write(message, LogType.Warning, "");
        }

        public static void LogError(object message)
        {
            Write(message, LogType.Error, Environment.StackTrace);
        }

        /// <summary>
        /// Internal in this stub, unlike Unity, where Debug.LogException is public, so game scripts
        /// can't call it here.
        /// </summary>
        internal static void LogException(Exception e)
        {
            Write(e.GetType().FullName + ": " + e.Message, LogType.Exception, e.StackTrace);
        }

        static void Write(object message, LogType type, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            if (type == LogType.Exception)
                Console.WriteLine(stackTrace);
            if (Application.s_LogCallback != null)
                Application.s_LogCallback(text, stackTrace, type);
        }
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }
}
