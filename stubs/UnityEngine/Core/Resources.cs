// Stand-in for Unity's UnityEngine.Resources, TextAsset, AsyncOperation and ResourceRequest. Assets are data files
// under Resources.Root (the game's src/Resources, copied beside the program): text assets are read as they are;
// ScriptableObjects are JSON objects of their serialized fields, where a reference to another asset is its path
// (or an inline object) and "$type" names a subclass; an engine asset that a file describes (a sound clip's length)
// is a JSON object of its data; art and prefabs that no file holds are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal TextAsset(string text) => this.text = text;

        public string text { get; }
        public override string ToString() => text;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Nothing here reads this flag, so setting it false holds nothing back, while in Unity a
        /// scene load waits at 0.9 progress until it is set true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;

        Action<AsyncOperation> completedHandlers;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) value(this);
                else completedHandlers += value;
            }
            remove => completedHandlers -= value;
        }

        internal void Complete()
        {
            isDone = true;
            completedHandlers?.Invoke(this);
            completedHandlers = null;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".json", ".txt", ".bytes", ".csv", ".xml", ".html", ".yaml" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static Dictionary<string, Type> assetTypes;

        /// The folder that holds the data files.
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            path = path.Replace('\\', '/').Trim('/');
            if (cache.TryGetValue(path, out var cached))
                return type.IsInstanceOfType(cached) ? cached : null;

            var file = FindFile(path);
            Object asset = null;
            // A Component or GameObject type always yields a placeholder prefab here, and an
            // engine art type with no file yields a blank object, even where no asset is at the
            // path, while Unity returns null.
            if (file != null && type.IsAssignableFrom(typeof(TextAsset)) && !file.EndsWith(".json"))
                asset = new TextAsset(File.ReadAllText(file));
            else if (file != null && typeof(TextAsset).IsAssignableFrom(type))
                asset = new TextAsset(File.ReadAllText(file));
            else if (file != null && file.EndsWith(".json") && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
                asset = LoadAsset(path, JObject.Parse(File.ReadAllText(file)), type);
            else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                asset = Serializer.Prefab(type, Path.GetFileName(path));
            else if (type == typeof(GameObject))
                asset = new GameObject(Path.GetFileName(path)) { isPrefab = true };
            else if (file == null && IsArt(type))
                asset = (Object)Activator.CreateInstance(type, true);

            if (asset == null)
                return null;
            if (string.IsNullOrEmpty(asset.name))
                asset.name = Path.GetFileName(path);
            cache[path] = asset;
            return asset;
        }

        /// Art, sound and other engine assets are not rebuilt here: where no file holds one, it is a blank object.
        static bool IsArt(Type type)
            => !type.IsAbstract && !typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(TextAsset)
               && type.Assembly == typeof(Object).Assembly && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        static string FindFile(string path)
        {
            var full = Path.Combine(Root, path);
            var folder = Path.GetDirectoryName(full);
            if (folder == null || !Directory.Exists(folder))
                return null;
            return textExtensions.Select(e => full + e).FirstOrDefault(File.Exists);
        }

        static Object LoadAsset(string path, JObject json, Type requested)
        {
            var type = AssetType(json, requested);
            if (type != null && type != typeof(Object) && IsArt(type))
            {
                var art = (Object)Activator.CreateInstance(type, true);
                Populate(art, json);
                return art;
            }
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
                return null;
            var asset = ScriptableObject.CreateInstance(type);
            asset.name = Path.GetFileName(path);
            if (path.Length > 0)
                cache[path] = asset;
            Populate(asset, json);
            return asset;
        }

        /// The type a JSON object names with "$type" (a short or full name), else the requested type.
        static Type AssetType(JObject json, Type requested)
        {
            if (!json.TryGetValue("$type", out var typeName))
                return requested.IsAbstract ? null : requested;
            json.Remove("$type");
            if (assetTypes == null)
            {
                assetTypes = new Dictionary<string, Type>();
                foreach (var t in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(SafeTypes)
                             .Where(t => t.IsClass && !t.IsAbstract))
                {
                    assetTypes[t.FullName] = t;
                    assetTypes.TryAdd(t.Name, t);
                }
            }
            return assetTypes.TryGetValue((string)typeName, out var type) && requested.IsAssignableFrom(type) ? type : null;
        }

        static IEnumerable<Type> SafeTypes(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        static void Populate(object target, JObject json)
        {
            using var reader = json.CreateReader();
            JsonSerializer.Create(Settings).Populate(reader, target);
        }

        public static JsonSerializerSettings Settings { get; } = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            Converters = { new AssetReferenceConverter(), new PolymorphicConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The load runs synchronously, so the request is already done when it is returned,
            // while in Unity isDone starts false and the asset arrives in a later frame.
            var request = new ResourceRequest { asset = Load(path, type) };
            request.Complete();
            return request;
        }

        internal static void ClearCache() => cache.Clear();

        /// Unity's serialized fields as JSON members; engine types (vectors, colours) by their public fields.
        sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                if (objectType.Assembly == typeof(Object).Assembly || objectType.IsPrimitive || objectType.Namespace?.StartsWith("System") == true)
                    return base.GetSerializableMembers(objectType);
                return Serializer.SerializedFields(objectType).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (member is FieldInfo)
                {
                    // an Odin-serialized field is [NonSerialized] for Unity, and read here all the same
                    property.Ignored = false;
                    property.Readable = true;
                    property.Writable = true;
                }
                return property;
            }
        }

        /// A field of an abstract serializable class (Odin and [SerializeReference] write these): "$type" names the class.
        sealed class PolymorphicConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
                => (objectType.IsAbstract || objectType.IsInterface) && !typeof(Object).IsAssignableFrom(objectType)
                   && !typeof(System.Collections.IEnumerable).IsAssignableFrom(objectType) && objectType.Namespace?.StartsWith("System") != true;

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                var json = JObject.Load(reader);
                var type = AssetType(json, objectType);
                if (type == null)
                    return null;
                var value = Activator.CreateInstance(type, true);
                Serializer.ApplyDefaults(value);
                using var inner = json.CreateReader();
                serializer.Populate(inner, value);
                return value;
            }

            public override bool CanWrite => false;

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }

        /// A reference to another asset: its path, or the asset written inline.
        sealed class AssetReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                return token.Type switch
                {
                    JTokenType.String => Load((string)token, objectType),
                    JTokenType.Object => LoadAsset("", (JObject)token, objectType),
                    _ => null
                };
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
                => writer.WriteValue(((Object)value)?.name);
        }
    }
}
