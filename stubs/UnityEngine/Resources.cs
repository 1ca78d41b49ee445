// Stand-in for the Unity engine's Resources folder: text assets are read from the Resources folder
// copied beside the program (src/Resources); prefabs do not exist here and load as null unless a test
// registers one for its path, and other art loads as a blank placeholder. No asset bundle is ever
// loaded (AssetBundle).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return data; } }
    }

    public static class Resources
    {
        /// <summary>Folders searched for resources, first match wins.</summary>
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>Test hook: Load answers this object (a prefab a test built) for the path; null removes it.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset == null) registered.Remove(path);
            else registered[path] = asset;
        }

        /// <summary>A fresh player has none of the tests' prefabs (Engine.Reset).</summary>
        internal static void Clear() { registered.Clear(); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            Object asset;
            if (registered.TryGetValue(path, out asset) && type.IsInstanceOfType(asset)) return asset;
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string file = FindFile(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
                if (type == typeof(TextAsset)) return null;
            }
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type)) return null;
            return Placeholder.Create(type, Path.GetFileName(path));
        }

        static string FindFile(string path)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }
    }

    static class Placeholder
    {
        internal static Object Create(Type type, string name)
        {
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }

    /// <summary>Asset bundles: none are ever loaded here.</summary>
    public class AssetBundle : Object
    {
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { }
    }
}
