// Part of the engine stand-in: Resources.Load from <exe dir>/Resources, and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; } = new byte[0];
        public string text { get { return WWW.Decode(bytes); } }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };

        static string Folder { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>A .prefab (one component type name a line) gives a GameObject template, a text file a
        /// TextAsset, a .png/.jpg a blank Texture2D of its size; else a blank placeholder of the asked asset
        /// type (none for GameObject, TextAsset or Object). Cached per path.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            string key = path.Replace('\\', '/');
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset != null && type.IsInstanceOfType(asset)) return asset;
            string file = Path.Combine(Folder, key);
            string name = Path.GetFileName(key);
            asset = null;
            if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
                asset = LoadPrefab(file + ".prefab", name);
            else if (type.IsAssignableFrom(typeof(TextAsset)) && FindFile(file, textExtensions) != null)
                asset = new TextAsset { bytes = File.ReadAllBytes(FindFile(file, textExtensions)) };
            else if (type.IsAssignableFrom(typeof(Texture2D)) && FindFile(file, ".png", ".jpg", ".jpeg") != null)
                asset = WWW.MakeTexture(File.ReadAllBytes(FindFile(file, ".png", ".jpg", ".jpeg")));
            else if (type != typeof(Object) && type != typeof(TextAsset) && !typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAssignableFrom(typeof(Texture2D))) asset = new Texture2D(2, 2, TextureFormat.RGB24, false);
                else if (!type.IsAbstract) asset = (Object)Activator.CreateInstance(type, true);
            }
            if (asset == null) return null;
            asset.name = name;
            loaded[key] = asset;
            return asset;
        }

        static string FindFile(string file, params string[] extensions)
        {
            foreach (string ext in extensions)
                if (File.Exists(file + ext)) return file + ext;
            return null;
        }

        static GameObject LoadPrefab(string file, string name)
        {
            GameObject go = new GameObject(name, true);
            foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Type t = FindType(line);
                if (t == null) Debug.LogError("Prefab " + name + ": unknown component " + line);
                else if (t != typeof(Transform) && go.GetComponent(t) == null) go.AddComponent(t);
            }
            return go;
        }

        /// <summary>By name across the loaded assemblies: the global namespace (or the name as given) first, then UnityEngine.</summary>
        static Type FindType(string name)
        {
            foreach (string candidate in new[] { name, "UnityEngine." + name })
                foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = asm.GetType(candidate);
                    if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
                }
            return null;
        }

        /// <summary>Every object: live ones (also inactive), prefab templates and loaded assets.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Object.sceneObjects.ToArray()) Object.Collect(go, type, found);
            foreach (Object asset in loaded.Values)
            {
                GameObject template = asset as GameObject;
                if (template != null) Object.Collect(template, type, found);
                else if (!asset.destroyed && type.IsInstanceOfType(asset)) found.Add(asset);
            }
            return Object.TypedArray(type, found);
        }

        public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.Completed(); }

        internal static void Forget(Object asset)
        {
            foreach (KeyValuePair<string, Object> pair in loaded)
                if (pair.Value == (object)asset) { loaded.Remove(pair.Key); return; }
        }

        internal static void Clear() { loaded.Clear(); }
    }
}
