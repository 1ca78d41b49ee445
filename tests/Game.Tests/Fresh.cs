using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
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
            RestoreGameStatics();
            PlayerPrefs.DeleteAll();
            // Past the first tutorial, so the start opens Home; the tutorial's test clears it.
            PlayerPrefs.SetInt("firstTutorialPass", 1);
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

        static List<KeyValuePair<FieldInfo, object>> initialStatics;

        /// <summary>
        /// A new process starts with the game's static fields at their first values: they are taken
        /// once, before the first test, and put back before each test (collections as copies).
        /// </summary>
        static void RestoreGameStatics()
        {
            if (initialStatics == null)
            {
                initialStatics = new List<KeyValuePair<FieldInfo, object>>();
                foreach (Type type in typeof(GAMESTATE).Assembly.GetTypes())
                {
                    if (type.IsGenericTypeDefinition || type.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsLiteral || field.IsInitOnly || field.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
                        initialStatics.Add(new KeyValuePair<FieldInfo, object>(field, Copy(field.GetValue(null))));
                    }
                }
            }
            foreach (var pair in initialStatics) pair.Key.SetValue(null, Copy(pair.Value));
        }

        static object Copy(object value)
        {
            if (value is Array array) return array.Clone();
            if (value is ICollection && value.GetType().IsGenericType)
            {
                Type type = value.GetType();
                ConstructorInfo fromCollection = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1
                    && c.GetParameters()[0].ParameterType.IsAssignableFrom(type) && c.GetParameters()[0].ParameterType != typeof(int));
                if (fromCollection != null) return fromCollection.Invoke(new[] { value });
            }
            return value;
        }

        public void Dispose()
        {
            Engine.Reset();
            Environment.SetEnvironmentVariable("UNITY_PREFS_DIR", null);
            try { Directory.Delete(prefsDir, true); } catch (IOException) { }
        }
    }
}
