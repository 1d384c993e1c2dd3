// Stand-in for the Unity engine's Resources: not the engine. Load/LoadAll read data assets from JSON files
// <AppContext.BaseDirectory>/Resources/<path>.json (LoadAll: the folder's files in file-name order) into
// ScriptableObjects of the asked type (or of the class named by an optional "$type" key), filled by
// JsonUtility, named after the file, and loaded once. A reference to an engine object in the data is a
// string: a Sprite, Texture, Material or Mesh becomes a blank placeholder of that name; a ScriptableObject
// is the asset at that path; a GameObject or component is the prefab registered under that name
// (EngineLoop.CreatePrefab).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), Object> s_Placeholders = new Dictionary<(Type, string), Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void Reset()
        {
            s_Assets.Clear();
            s_Placeholders.Clear();
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (s_Assets.TryGetValue(path, out Object asset))
                return asset;
            string file = Path.Combine(Root, path + ".json");
            if (!File.Exists(file))
                return null;
            string json = File.ReadAllText(file);
            Type type = systemTypeInstance;
            using (JsonDocument doc = JsonDocument.Parse(json))
                if (doc.RootElement.TryGetProperty("$type", out JsonElement name))
                    type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name.GetString())).First(t => t != null);
            var obj = (Object)Object.Construct(type);
            obj.name = Path.GetFileName(path);
            s_Assets[path] = obj;
            JsonUtility.FromJsonOverwrite(json, obj);
            return obj;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder, "*.json").OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                .Select(f => Load(path + "/" + Path.GetFileNameWithoutExtension(f), typeof(T)) as T)
                .Where(a => a != null).ToArray();
        }

        // An engine object named in data.
        internal static Object Resolve(string _Name, Type _Type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(_Type))
                return Load(_Name, _Type);
            if (_Type == typeof(GameObject))
                return EngineLoop.GetPrefab(_Name);
            if (typeof(Component).IsAssignableFrom(_Type))
                return EngineLoop.GetPrefab(_Name)?.GetComponent(_Type);
            if (!s_Placeholders.TryGetValue((_Type, _Name), out Object placeholder))
            {
                placeholder = (Object)Object.Construct(_Type);
                placeholder.name = _Name;
                s_Placeholders[(_Type, _Name)] = placeholder;
            }
            return placeholder;
        }
    }
}
