// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement): records the active
// scene and destroys the old scene's objects except those kept by DontDestroyOnLoad. Scenes have
// no content here; a scene's own objects are whatever the start program or a test puts in it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
        public bool IsValid() { return name != null; }
        public static bool operator ==(Scene a, Scene b) { return a.name == b.name; }
        public static bool operator !=(Scene a, Scene b) { return a.name != b.name; }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return name == null ? 0 : name.GetHashCode(); }
    }

    public static class SceneManager
    {
        static readonly List<string> buildScenes = new List<string>();
        static Scene active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Runs when a scene becomes active, before its objects start: the engine's part of loading
        /// a scene (the start program puts the scene's objects in here).</summary>
        public static event Action<Scene> sceneContent;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.pendingSceneLoad = () => Load(sceneName, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            bool loaded = false;
            op.finished = () => loaded;
            Engine.pendingSceneLoad = () =>
            {
                if (!op.allowSceneActivation) { LoadSceneAsyncLater(op, () => { Load(sceneName, mode); loaded = true; }); return; }
                Load(sceneName, mode);
                loaded = true;
            };
            return op;
        }

        static void LoadSceneAsyncLater(AsyncOperation op, Action load)
        {
            Engine.pendingSceneLoad = () =>
            {
                if (op.allowSceneActivation) load(); else LoadSceneAsyncLater(op, load);
            };
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (!buildScenes.Contains(sceneName)) buildScenes.Add(sceneName);
            if (mode == LoadSceneMode.Single) Engine.DestroySceneObjects();
            active = new Scene(sceneName, buildScenes.IndexOf(sceneName));
            Time.LevelLoaded();
            Debug.Log("Scene loaded: " + sceneName);
            sceneContent?.Invoke(active);
            sceneLoaded?.Invoke(active, mode);
        }

        internal static void Reset() { active = default(Scene); }
    }
}
