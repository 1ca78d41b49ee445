using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Base of every test: a fresh engine, an empty PlayerPrefs file of its own and empty stand-in
    /// services (database, sign-in, server, store, rooms, chat), as on a new device.
    /// </summary>
    public abstract class Fresh : IDisposable
    {
        readonly string prefsDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected Fresh()
        {
            Directory.CreateDirectory(prefsDir);
            Environment.SetEnvironmentVariable("UNITY_PREFS_DIR", prefsDir);
            Engine.Reset();
            PlayerPrefs.DeleteAll();
            Firebase.Analytics.FirebaseAnalytics.Reset();
            Firebase.RemoteConfig.FirebaseRemoteConfig.Reset();
            Firebase.Database.FirebaseDatabase.Reset();
            Facebook.Unity.FB.TestUsers.Reset();
            GameServer.GameApi.Reset();
            GameServer.SaveGames.Reset();
            UnityEngine.Purchasing.FakeStore.Reset();
            RealtimeRooms.Server.Reset();
            ChatService.ChatClient.Reset();
        }

        public void Dispose()
        {
            Engine.Reset();
            Environment.SetEnvironmentVariable("UNITY_PREFS_DIR", null);
            try { Directory.Delete(prefsDir, true); } catch (IOException) { }
        }
    }
}
