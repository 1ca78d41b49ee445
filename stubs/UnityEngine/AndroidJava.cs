// Stand-in for the Unity engine's Java bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass):
// there is no Java VM here, so the few Android objects the game reaches are kept in memory: the
// Unity player's activity, its package manager (no app installed unless a test lists one), and
// intents, whose builder calls keep their action, type and extras; started activities are recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's class, this one has no Dispose, so it cannot be used in a using statement.
    /// </summary>
    public class AndroidJavaObject
    {
        /// <summary>Package names the package manager reports as installed.</summary>
        public static readonly List<string> installedPackages = new List<string>();

        /// <summary>The intents passed to the activity's startActivity.</summary>
        public static readonly List<AndroidJavaObject> startedActivities = new List<AndroidJavaObject>();

        public string className { get; private set; }

        /// <summary>An intent's extras, by name.</summary>
        public Dictionary<string, object> extras { get; } = new Dictionary<string, object>();

        readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        readonly List<AndroidJavaObject> items = new List<AndroidJavaObject>();

        /// <summary>
        /// The arguments are dropped here; in Unity they go to the Java constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public T Get<T>(string fieldName)
        {
            object value;
            // A field that was never set reads as the type's default here, while Unity throws when
            // the Java field does not exist.
            return fields.TryGetValue(fieldName, out value) ? (T)value : default(T);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Invoke(methodName, args);
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        object Invoke(string methodName, object[] args)
        {
            switch (className + "." + methodName)
            {
                case "android.content.Intent.setAction":
                    fields["action"] = args[0];
                    return this;
                case "android.content.Intent.setType":
                    fields["type"] = args[0];
                    return this;
                case "android.content.Intent.putExtra":
                    extras[(string)args[0]] = args[1];
                    return this;
                case "com.unity3d.player.UnityPlayerActivity.startActivity":
                    startedActivities.Add((AndroidJavaObject)args[0]);
                    return null;
                case "com.unity3d.player.UnityPlayerActivity.getPackageManager":
                    return new AndroidJavaObject("android.content.pm.PackageManager");
                case "android.content.pm.PackageManager.getInstalledPackages":
                    AndroidJavaObject list = new AndroidJavaObject("java.util.List");
                    foreach (string package in installedPackages)
                    {
                        AndroidJavaObject info = new AndroidJavaObject("android.content.pm.PackageInfo");
                        info.fields["packageName"] = package;
                        list.items.Add(info);
                    }
                    return list;
                case "java.util.List.size":
                    return items.Count;
                case "java.util.List.get":
                    return items[(int)args[0]];
            }
            // Unity raises an AndroidJavaException for a Java method it cannot find; this throws a
            // plain Exception.
            throw new Exception("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly AndroidJavaObject currentActivity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");

        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            switch (className + "." + fieldName)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity":
                    return (T)(object)currentActivity;
                case "android.content.Intent.ACTION_SEND":
                    return (T)(object)"android.intent.action.SEND";
                case "android.content.Intent.EXTRA_SUBJECT":
                    return (T)(object)"android.intent.extra.SUBJECT";
                case "android.content.Intent.EXTRA_TEXT":
                    return (T)(object)"android.intent.extra.TEXT";
            }
            throw new Exception("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }
    }
}
