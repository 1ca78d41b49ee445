// Stand-in for Firebase Analytics (Firebase.Analytics.FirebaseAnalytics): nothing is sent; each
// event is kept in LoggedEvents (for tests to read) and written to the log with Debug.Log.
// As in Firebase, events logged while collection is disabled are not collected: they are still
// kept and logged here, marked Collected = false.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        /// <summary>One LogEvent call (stand-in only; nested so it cannot clash with UnityEngine.Analytics).</summary>
        public sealed class LoggedEvent
        {
            public string Name { get; internal set; }
            /// <summary>Null when the event was logged without a parameter.</summary>
            public string ParameterName { get; internal set; }
            /// <summary>A string, int or double as passed; null without a parameter.</summary>
            public object ParameterValue { get; internal set; }
            /// <summary>Whether analytics collection was enabled when the event was logged.</summary>
            public bool Collected { get; internal set; }

            public override string ToString()
            {
                string text = Name;
                if (ParameterName != null)
                    text += " " + ParameterName + "=" + (ParameterValue == null ? "null" : System.Convert.ToString(ParameterValue, CultureInfo.InvariantCulture));
                return Collected ? text : text + " (collection disabled)";
            }
        }

        static readonly object sync = new object();
        static readonly List<LoggedEvent> events = new List<LoggedEvent>();
        static bool collectionEnabled = true;
        static string userId;

        /// <summary>The events logged so far, oldest first (a copy).</summary>
        public static IReadOnlyList<LoggedEvent> LoggedEvents { get { lock (sync) return events.ToArray(); } }

        /// <summary>Enabled until SetAnalyticsCollectionEnabled(false), as in Firebase.</summary>
        public static bool CollectionEnabled { get { lock (sync) return collectionEnabled; } }

        public static string UserId { get { lock (sync) return userId; } }

        /// <summary>Forgets the events, the user id and the collection setting (test hook).</summary>
        public static void Reset()
        {
            lock (sync) { events.Clear(); collectionEnabled = true; userId = null; }
        }

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            lock (sync) collectionEnabled = enabled;
            Debug.Log("FirebaseAnalytics collection " + (enabled ? "enabled" : "disabled"));
        }

        public static void SetUserId(string userId)
        {
            lock (sync) FirebaseAnalytics.userId = userId;
        }

        public static void LogEvent(string name) { Record(name, null, null); }

        public static void LogEvent(string name, string parameterName, string parameterValue) { Record(name, parameterName, parameterValue); }

        public static void LogEvent(string name, string parameterName, int parameterValue) { Record(name, parameterName, parameterValue); }

        public static void LogEvent(string name, string parameterName, double parameterValue) { Record(name, parameterName, parameterValue); }

        static void Record(string name, string parameterName, object parameterValue)
        {
            LoggedEvent e;
            lock (sync)
            {
                e = new LoggedEvent { Name = name, ParameterName = parameterName, ParameterValue = parameterValue, Collected = collectionEnabled };
                events.Add(e);
            }
            Debug.Log("FirebaseAnalytics.LogEvent " + e);
        }
    }
}
