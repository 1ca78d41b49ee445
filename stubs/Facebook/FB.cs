// Stand-in for the Facebook SDK (Facebook.Unity.FB): sign-in is not rebuilt. Nobody is logged in
// until a login is called; a login then logs in the fixed test user (FB.TestUsers.Me) with the
// permissions asked for. Graph calls and app requests answer from the test store (FB.TestUsers).
// As on a device, the answers come later: at the end of the next engine frame (a call made during
// a frame is answered at the end of the frame after it). App events and invites are only logged.
// Nothing reaches the network.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Facebook.Unity
{
    public static partial class FB
    {
        /// <summary>The answers to come, each with the frame in which it was asked for.</summary>
        static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();
        static bool hooked;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }
        public static string AppId { get { return "100000000000000"; } }

        public static void Init(InitDelegate onInitComplete)
        {
            Later(() =>
            {
                IsInitialized = true;
                if (onInitComplete != null) onInitComplete();
            });
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        [OverloadResolutionPriority(1)]
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            Later(() => Answer(callback, Graph.Answer(query, method, formData, null)));
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            Later(() => Answer(callback, Graph.Answer(query, method, null, formData)));
        }

        /// <summary>The request dialog: sent to the given ids, or else to all the user's friends; cancelled when nobody is left.</summary>
        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            List<string> ids = to == null ? null : to.ToList();
            List<string> excluded = excludeIds == null ? new List<string>() : excludeIds.ToList();
            Later(() => Answer(callback, Graph.AppRequest(message, ids, excluded, maxRecipients, data, title)));
        }

        public static void LogAppEvent(string logEvent)
        {
            Debug.Log("FB.LogAppEvent " + logEvent);
        }

        public static void ActivateApp()
        {
            Debug.Log("FB.ActivateApp");
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl)
            {
                Debug.Log("FB.Mobile.AppInvite " + appLinkUrl);
            }
        }

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            List<string> asked = permissions == null ? new List<string>() : permissions.ToList();
            Later(() =>
            {
                IEnumerable<string> had = IsLoggedIn ? AccessToken.CurrentAccessToken.Permissions : new string[0];
                AccessToken.CurrentAccessToken = new AccessToken(had.Union(asked));
                var body = new Dictionary<string, object>
                {
                    { "user_id", TestUsers.Me.id },
                    { "granted_permissions", AccessToken.CurrentAccessToken.Permissions.ToList() },
                };
                Answer(callback, new Result(body));
            });
        }

        static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
        {
            if (callback != null) callback(result);
        }

        static void Later(Action action)
        {
            if (!hooked)
            {
                hooked = true;
                Engine.FrameEnd += RunPending;
            }
            pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
        }

        static void RunPending()
        {
            List<KeyValuePair<int, Action>> due = pending.Where(call => call.Key < Time.frameCount).ToList();
            pending.RemoveAll(due.Contains);
            foreach (KeyValuePair<int, Action> call in due)
            {
                try { call.Value(); }
                catch (Exception e) { Engine.Fail(e); }
            }
        }
    }
}
