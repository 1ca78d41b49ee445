// Stand-in for the Unity engine's player settings and device facts (UnityEngine.Application,
// Screen, SystemInfo): plain fixed values, no device.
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
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string version { get; set; } = "1.0.0";
        public static string identifier { get; set; } = "com.game.spaceshooter";
        public static int targetFrameRate { get; set; } = 60;
        public static bool runInBackground { get; set; }
        public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>URLs the game asked to open (nothing is opened here).</summary>
        public static event Action<string> urlOpened;
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); urlOpened?.Invoke(url); }

        public static bool quitRequested { get; private set; }
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }

        public static event LogCallback logMessageReceived;
        internal static void Log(string type, string message)
        {
            Console.WriteLine("[" + type + "] " + message);
            LogType t = type == "Error" ? LogType.Error : type == "Warning" ? LogType.Warning : type == "Exception" ? LogType.Exception : LogType.Log;
            logMessageReceived?.Invoke(message, "", t);
        }
    }
}
