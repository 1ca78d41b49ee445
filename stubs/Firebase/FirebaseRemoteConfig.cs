// Stand-in for Firebase Remote Config (Firebase.RemoteConfig, the static API): there is no
// server, so a value is the default given with SetDefaults. FetchAsync completes at once and
// succeeds with no new values; ActivateFetched activates that empty fetch. Values are kept as
// text and converted on reading, as in Firebase (a number read from text that is not one throws
// FormatException; a key without a default reads as the empty string).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus
    {
        Success,
        Failure,
        Pending
    }

    public sealed class ConfigInfo
    {
        internal ConfigInfo(LastFetchStatus status, DateTime fetchTime) { LastFetchStatus = status; FetchTime = fetchTime; }

        public LastFetchStatus LastFetchStatus { get; }

        /// <summary>Local time of the last successful fetch; the Unix epoch before any.</summary>
        public DateTime FetchTime { get; }
    }

    public struct ConfigValue
    {
        readonly string text;

        internal ConfigValue(string text) { this.text = text; }

        public string StringValue { get { return text ?? string.Empty; } }

        public long LongValue { get { return Convert.ToInt64(StringValue, CultureInfo.InvariantCulture); } }

        public double DoubleValue { get { return Convert.ToDouble(StringValue, CultureInfo.InvariantCulture); } }

        public bool BooleanValue
        {
            get
            {
                string s = StringValue;
                if (Regex.IsMatch(s, "^(1|true|t|yes|y|on)$", RegexOptions.IgnoreCase)) return true;
                if (Regex.IsMatch(s, "^(0|false|f|no|n|off|)$", RegexOptions.IgnoreCase)) return false;
                throw new FormatException("\"" + s + "\" is not a boolean value");
            }
        }
    }

    public static class FirebaseRemoteConfig
    {
        static readonly object sync = new object();
        static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime();
        static Dictionary<string, string> defaults = new Dictionary<string, string>();
        static ConfigInfo info = new ConfigInfo(LastFetchStatus.Pending, Epoch);
        static bool fetchedNotActivated;

        /// <summary>Twelve hours, as in Firebase.</summary>
        public static TimeSpan DefaultCacheExpiration { get { return TimeSpan.FromHours(12); } }

        public static ConfigInfo Info { get { lock (sync) return info; } }

        /// <summary>Replaces the defaults with the given ones.</summary>
        public static void SetDefaults(IDictionary<string, object> defaults)
        {
            var table = new Dictionary<string, string>();
            if (defaults != null)
                foreach (KeyValuePair<string, object> pair in defaults) table[pair.Key] = ToText(pair.Value);
            lock (sync) FirebaseRemoteConfig.defaults = table;
        }

        public static ConfigValue GetValue(string key)
        {
            lock (sync) return new ConfigValue(key != null && defaults.TryGetValue(key, out string text) ? text : null);
        }

        /// <summary>An already completed task: the fetch succeeds and brings no values.</summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            lock (sync)
            {
                info = new ConfigInfo(LastFetchStatus.Success, DateTime.Now);
                fetchedNotActivated = true;
            }
            Debug.Log("FirebaseRemoteConfig fetch: no server values, the defaults stay in use");
            return Task.CompletedTask;
        }

        /// <summary>True when a fetch was waiting to be activated (it changes no value).</summary>
        public static bool ActivateFetched()
        {
            lock (sync)
            {
                bool activated = fetchedNotActivated;
                fetchedNotActivated = false;
                return activated;
            }
        }

        /// <summary>Forgets the defaults and the fetch state (test hook).</summary>
        public static void Reset()
        {
            lock (sync)
            {
                defaults = new Dictionary<string, string>();
                info = new ConfigInfo(LastFetchStatus.Pending, Epoch);
                fetchedNotActivated = false;
            }
        }

        static string ToText(object value)
        {
            switch (value)
            {
                case null: return string.Empty;
                case string s: return s;
                case bool b: return b ? "true" : "false";
                case float f: return f.ToString("R", CultureInfo.InvariantCulture);
                case double d: return d.ToString("R", CultureInfo.InvariantCulture);
                case IFormattable formattable: return formattable.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }
    }
}
