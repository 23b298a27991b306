// Stand-in for the Unity engine: Resources.Load from the Resources folder beside the program.
// A prefab is a blank placeholder, `<path>.prefab`: one object a line, `path/of/object x y z Component ...`,
// the first line being the root; a line starting with '#' is a comment, a path starting with '!' is inactive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();

        public static string root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            // Only prefabs are found here, whereas the engine's untyped Load returns an asset of
            // any type at the path.
            return Load(path, typeof(GameObject));
        }

        public static Object Load(string path, Type type)
        {
            if (typeof(Component).IsAssignableFrom(type))
            {
                return LoadPrefab(path)?.GetComponent(type);
            }
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                return LoadPrefab(path);
            }
            string file = FindFile(path);
            if (file == null)
            {
                return null;
            }
            if (type == typeof(TextAsset))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            // Any other asset type comes back as a blank instance with only the file's name set.
            // The engine fills the asset from the file's content.
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        static string FindFile(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(root, path));
            if (!Directory.Exists(dir))
            {
                return null;
            }
            return Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
        }

        static GameObject LoadPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject cached))
            {
                return cached;
            }
            string file = Path.Combine(root, path + ".prefab");
            if (!File.Exists(file))
            {
                return null;
            }
            GameObject prefab = null;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length < 4 || words[0].StartsWith("#"))
                {
                    continue;
                }
                bool inactive = words[0].StartsWith("!");
                string objectPath = words[0].TrimStart('!');
                int slash = objectPath.LastIndexOf('/');
                var go = new GameObject(objectPath.Substring(slash + 1), true);
                if (prefab == null)
                {
                    prefab = go;
                }
                else
                {
                    int first = objectPath.IndexOf('/');
                    go.transform.SetParent(first == slash ? prefab.transform : prefab.transform.Find(objectPath.Substring(first + 1, slash - first - 1)), false);
                }
                go.transform.localPosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3]));
                go.SetActive(!inactive);
                foreach (string typeName in words.Skip(4))
                {
                    go.AddComponent(ComponentType(typeName));
                }
            }
            prefabs[path] = prefab;
            return prefab;
        }

        static Type ComponentType(string name)
        {
            if (!componentTypes.TryGetValue(name, out Type type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                componentTypes[name] = type ?? throw new TypeLoadException("No component type " + name);
            }
            return type;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; private set; }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }
    }

    public class AudioClip : Object
    {
    }
}
