using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Base of every test: a fresh engine and an empty PlayerPrefs file of its own, as on a new device.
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
        }

        public void Dispose()
        {
            Engine.Reset();
            Environment.SetEnvironmentVariable("UNITY_PREFS_DIR", null);
            try { Directory.Delete(prefsDir, true); } catch (IOException) { }
        }
    }
}
