// Stand-in of the Unity engine (Resources), written from the project's callers: Resources.Load(path) reads
// <EngineLoop.ResourcesRoot>/<path>.<ext> (.prefab in the plain prefab format, text as TextAsset, blank art placeholders).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Maps a Resources path onto folders on disk, matching each name exactly and then ignoring
    /// case, and builds and caches an object from the first fitting file.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        internal static void ClearCache() { _cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = EngineLoop.ResourcesRoot;
            string[] parts = path.Replace('\\', '/').Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (parts[i].Length == 0) continue;
                dir = Match(Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0], parts[i]);
                if (dir == null) return null;
            }
            if (!Directory.Exists(dir)) return null;
            string name = parts[parts.Length - 1];
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            for (int pass = 0; pass < 2; pass++)
                foreach (string f in files)
                {
                    string n = Path.GetFileNameWithoutExtension(f);
                    if (pass == 0 ? n != name : !string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) continue;
                    Object o = LoadFile(f);
                    if (o != null && systemTypeInstance.IsInstanceOfType(o)) return o;
                }
            return null;
        }

        private static string Match(string[] entries, string name)
        {
            foreach (string e in entries) if (Path.GetFileName(e) == name) return e;
            foreach (string e in entries) if (string.Equals(Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase)) return e;
            return null;
        }

        private static Object LoadFile(string file)
        {
            if (_cache.TryGetValue(file, out Object cached) && !Object.IsNull(cached)) return cached;
            string name = Path.GetFileNameWithoutExtension(file);
            Object o;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab": o = PrefabLoader.Load(file, name); break;
                case ".txt": case ".bytes": case ".json": case ".xml": case ".csv": case ".html": o = new TextAsset(File.ReadAllBytes(file)); break;
                // Images become an empty texture, unlike Unity, which loads their pixels.
                case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": o = new Texture2D(0, 0); break;
                case ".mat": o = new Material(); break;
                case ".shader": o = new Shader(); break;
                case ".controller": o = new RuntimeAnimatorController(); break;
                case ".physicmaterial": o = new PhysicMaterial(); break;
                default: return null;
            }
            o.name = name;
            return _cache[file] = o;
        }

        /// <summary>
        /// Finishes at once and frees nothing, unlike Unity, which unloads unused assets in the
        /// background.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { _isDone = true, _progress = 1f }; }
    }
}
