// Stand-in for the Firebase core SDK (Firebase.FirebaseApp, AppOptions, DependencyStatus) and its
// editor helper (Firebase.Unity.Editor.FirebaseEditorExtensions): the dependencies are always
// available, the dependency checks answer at once with tasks that are already completed, and the
// app only holds the database URL it is given. Nothing here reaches the network.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public sealed class AppOptions
    {
        /// <summary>Null until a URL is set (the stand-in has no google-services config).</summary>
        public Uri DatabaseUrl { get; set; }
    }

    public sealed class FirebaseApp
    {
        static readonly FirebaseApp defaultInstance = new FirebaseApp();

        readonly AppOptions options = new AppOptions();

        FirebaseApp() { }

        public static FirebaseApp DefaultInstance { get { return defaultInstance; } }

        public AppOptions Options { get { return options; } }

        public static DependencyStatus CheckDependencies() { return DependencyStatus.Available; }

        /// <summary>An already completed task answering Available.</summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }

        /// <summary>An already completed task: there is nothing to fix.</summary>
        public static Task FixDependenciesAsync() { return Task.CompletedTask; }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        /// <summary>
        /// Records the URL in the app's options. A URL that does not parse is logged and ignored
        /// (the in-memory database does not need it), so the caller's start-up goes on.
        /// </summary>
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string databaseUrl)
        {
            if (Uri.TryCreate(databaseUrl, UriKind.Absolute, out Uri uri)) app.Options.DatabaseUrl = uri;
            else Debug.LogWarning("Firebase: ignored database URL \"" + databaseUrl + "\"");
        }

        public static void SetEditorDatabaseUrl(this FirebaseApp app, Uri databaseUrl)
        {
            if (databaseUrl != null) app.Options.DatabaseUrl = databaseUrl;
        }
    }
}
