// Stand-in for Unity's Resources: files under the output's Resources folder (path.txt/.tsv text, path.prefab placeholders).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Loads a TextAsset from path.txt or path.tsv, or a prefab from path.prefab (one component type name a line).</summary>
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path) => Load<Object>(path);

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            // Unity's Resources.Load finds any asset type. This stub finds only GameObject prefabs
            // and TextAssets, so a request for any other type gives null even when a matching file
            // exists.
            if (typeof(T).IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
                return (T)(Object)Prefab(path, file + ".prefab");
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
                foreach (string ext in new[] { ".txt", ".tsv" })
                    if (File.Exists(file + ext)) return (T)(Object)new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
            return null;
        }

        /// <summary>The same inactive template for a path until Host.Reset; Instantiate gives an active copy.</summary>
        static GameObject Prefab(string path, string file)
        {
            if (prefabs.TryGetValue(path, out GameObject template) && template) return template;
            template = new GameObject(Path.GetFileName(path)) { isAsset = true };
            template.SetActiveSilently(false);
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim().Length == 0) continue;
                Type type = FindType(line.Trim());
                if (type == null) EngineLoop.Report("The referenced script on this prefab (" + path + ") is missing: " + line.Trim());
                else if (type != typeof(Transform)) template.AddComponent(type);
            }
            return prefabs[path] = template;
        }

        static Type FindType(string name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                    if (t != null && (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t)) return t;
            }
            return null;
        }

        internal static void Reset() => prefabs.Clear();
    }
}
