// Stand-in for UnityEngine.Resources: loads from the Resources/ folder beside the game's assembly.
// A ScriptableObject is filled from <path>.json; a GameObject prefab is built from its view
// <path>.json, else carries the MonoBehaviour named like the path's last part, else is blank;
// a TextAsset is the file's text; textures, sprites, clips, materials, shaders and fonts are
// blank placeholders named after the path (a material with a placeholder texture of its name).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>The Resources folder (beside the game's assembly).</summary>
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(Object)) type = typeof(GameObject);
            string key = type.FullName + ":" + path;
            if (cache.TryGetValue(key, out Object hit) && hit) return hit;
            Object result = LoadNew(path, type);
            if (result != null) cache[key] = result;
            return result;
        }

        static Object LoadNew(string path, Type type)
        {
            string file = Path.Combine(root, path + ".json");
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (!File.Exists(file)) return null;
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                using (var r = new Newtonsoft.Json.JsonTextReader(new StringReader(File.ReadAllText(file))))
                    Prefabs.Serializer(null).Populate(r, so);
                so.name = last;
                return so;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab;
                if (File.Exists(file)) prefab = Prefabs.BuildView(JObject.Parse(File.ReadAllText(file)), last);
                else
                {
                    prefab = new GameObject(last, true);
                    Type script = FindType(last);
                    if (script != null && typeof(MonoBehaviour).IsAssignableFrom(script) && !script.IsAbstract) prefab.AddComponent(script);
                }
                return type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            if (type == typeof(TextAsset))
            {
                string dir = Path.GetDirectoryName(Path.Combine(root, path));
                string found = Directory.Exists(dir) ? Directory.GetFiles(dir, last + ".*").FirstOrDefault() : null;
                return found == null ? null : new TextAsset { name = last, text = File.ReadAllText(found) };
            }
            if (type.IsAbstract) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = last;
            if (asset is Material material) material.mainTexture = new Texture2D { name = last };
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        internal static void ClearCache() { cache.Clear(); }

        /// <summary>A type of the game or its stand-ins by its (full) name.</summary>
        internal static Type FindType(string name)
        {
            lock (types)
            {
                if (types.TryGetValue(name, out Type t)) return t;
                t = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => !a.IsDynamic)
                    .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                    .FirstOrDefault(x => (x.FullName == name || x.Name == name) && typeof(Object).IsAssignableFrom(x));
                if (t != null) types[name] = t;
                return t;
            }
        }
    }
}
