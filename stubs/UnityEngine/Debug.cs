// Stand-in for the Unity engine's console (UnityEngine.Debug): messages go to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write("Log", message); }
        /// <summary>
        /// The context argument is dropped in this stub.
        /// </summary>
        public static void Log(object message, Object context) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogWarning(object message, Object context) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogError(object message, Object context) { Write("Error", message); }
        public static void LogException(Exception exception) { Write("Exception", exception); }
        public static void LogFormat(string format, params object[] args) { Write("Log", string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error", string.Format(format, args)); }
        /// <summary>
        /// Does nothing here; Unity pauses the Editor.
        /// </summary>
        public static void Break() { }

        static void Write(string type, object message)
        {
            Application.Log(type, message == null ? "Null" : message.ToString());
        }
    }
}
