// Stand-in for UnityEngine.Resources: loads from a folder on disk (the game's src/Resources,
// copied next to the program). Text files become TextAssets, JSON files fill ScriptableObjects,
// art (sprites, sounds, prefabs...) is a blank placeholder named after its path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _placeholders = new Dictionary<string, Object>();

        /// <summary>
        /// The folder that Load reads; by default Resources beside the program.
        /// </summary>
        public static string RootPath = Path.Combine(System.AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// The path has no extension, as in Unity ("static_data" finds static_data.json or .txt).
        /// Null when there is no such text or settings file.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var assetName = Path.GetFileName(path);
            if (typeof(T) == typeof(TextAsset))
            {
                var file = FindFile(path);
                if (file == null)
                {
                    return null;
                }
                return (T)(Object)new TextAsset { name = assetName, text = File.ReadAllText(file) };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
            {
                var file = FindFile(path);
                if (file == null)
                {
                    return null;
                }
                var asset = ScriptableObject.CreateInstance(typeof(T));
                asset.name = assetName;
                JsonConvert.PopulateObject(File.ReadAllText(file), asset, new JsonSerializerSettings { ContractResolver = new SerializedFieldsResolver() });
                return (T)(Object)asset;
            }
            var key = typeof(T).FullName + ":" + path;
            Object placeholder;
            if (!_placeholders.TryGetValue(key, out placeholder))
            {
                placeholder = typeof(T) == typeof(GameObject) ? new GameObject(assetName, true) : (Object)Activator.CreateInstance(typeof(T), true);
                placeholder.name = assetName;
                _placeholders[key] = placeholder;
            }
            return (T)placeholder;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }

        internal static void Forget()
        {
            _placeholders.Clear();
        }

        private static string FindFile(string path)
        {
            var directory = Path.GetDirectoryName(Path.Combine(RootPath, path));
            if (!Directory.Exists(directory))
            {
                return null;
            }
            var files = Directory.GetFiles(directory, Path.GetFileName(path) + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            return files.Length > 0 ? files[0] : null;
        }

        /// <summary>
        /// Reads what Unity serializes: public fields and [SerializeField] fields, no properties.
        /// </summary>
        private sealed class SerializedFieldsResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var properties = new List<JsonProperty>();
                for (var current = type; current != null && current != typeof(object); current = current.BaseType)
                {
                    foreach (var field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!Engine.IsSerialized(field))
                        {
                            continue;
                        }
                        var property = CreateProperty(field, memberSerialization);
                        property.Readable = true;
                        property.Writable = true;
                        properties.Add(property);
                    }
                }
                return properties;
            }
        }
    }
}
