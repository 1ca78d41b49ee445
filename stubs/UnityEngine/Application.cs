// Stand-in for the Unity engine's player settings and device facts (UnityEngine.Application,
// Screen, SystemInfo, QualitySettings, Input): plain fixed values, no device.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
        Hungarian = 18
    }
    public delegate void LogCallback(string condition, string stackTrace, LogType type);
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string version { get; set; } = "1.0.0";
        public static string productName { get; set; } = "Space Shooter";
        public static int targetFrameRate { get; set; } = 60;
        /// <summary>
        /// This gives the program's own base directory, while in Unity the path depends on the
        /// platform.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory; } }

        /// <summary>URLs the game asked to open (nothing is opened here).</summary>
        public static event Action<string> urlOpened;
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); urlOpened?.Invoke(url); }

        public static bool quitRequested { get; internal set; }
        /// <summary>
        /// This only sets a flag and logs a line, so the program keeps running, while Unity ends
        /// the player.
        /// </summary>
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }

        public static event LogCallback logMessageReceived;
        internal static void Log(string type, string message)
        {
            Console.WriteLine("[" + type + "] " + message);
            LogType t = type == "Error" ? LogType.Error : type == "Warning" ? LogType.Warning : type == "Exception" ? LogType.Exception : LogType.Log;
            // The stack trace is always empty here, while Unity can pass the message's stack
            // trace.
            logMessageReceived?.Invoke(message, "", t);
        }
    }
}

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Handheld
    {
        public static void StartActivityIndicator() { }
    }

    public static class SystemInfo
    {
        /// <summary>A fixed id of this machine's player.</summary>
        public static string deviceUniqueIdentifier { get; set; } = "device-0001";
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, F1 = 282, F2 = 283, F4 = 285 }

    /// <summary>No device: no key, button or touch is ever down.</summary>
    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return false; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
