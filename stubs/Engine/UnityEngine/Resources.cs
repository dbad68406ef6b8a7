// Stand-in for the Unity engine (UnityEngine.Resources, TextAsset): data files from the output's Resources folder, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        static string Dir { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // TextAsset: the file Resources/<path>.<any extension>, or null; GameObject: a blank prefab; other assets: blank.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object o;
            if (_cache.TryGetValue(key, out o) && o != null) return o;
            string name = Path.GetFileName(path.TrimEnd('/'));
            // Only text is looked up on disk; other types are made up even with no such file,
            // where Unity returns null for a missing path.
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string dir = Path.GetDirectoryName(Path.Combine(Dir, path));
                var file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault(f => !f.EndsWith(".meta")) : null;
                o = file == null ? null : Text(file);
            }
            else if (systemTypeInstance == typeof(GameObject)) o = new GameObject(name) { _scene = EngineLoop.AssetScene };
            else o = Placeholder.Blank(systemTypeInstance, name);
            if (o != null) _cache[key] = o;
            return o;
        }

        // One asset per file of the folder, named after the file.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Dir, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => typeof(T) == typeof(TextAsset) ? Text(f) : Placeholder.Blank(typeof(T), Path.GetFileNameWithoutExtension(f)))
                .OfType<T>().ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var key in _cache.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList()) _cache.Remove(key);
        }

        static TextAsset Text(string file)
        {
            return new TextAsset { _name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file, Encoding.UTF8) };
        }
    }
}
