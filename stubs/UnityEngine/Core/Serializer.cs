// Stand-in for Unity's serializer as far as the game needs it: which fields are serialized, their
// never-null defaults, the copy that Instantiate makes, and the blank placeholders that stand where a scene
// or prefab would hold an object (Unity's scene and prefab files are not part of this project).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Serializer
    {
        const int MaxDepth = 7;
        static readonly HashSet<Type> engineBases = new HashSet<Type>
        {
            typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject)
        };

        /// Odin's serializer (SerializedScriptableObject) also writes the fields marked [OdinSerialize].
        static bool IsOdinSerialized(FieldInfo f) => f.GetCustomAttributes(false).Any(a => a.GetType().Name == "OdinSerializeAttribute");
        static readonly Dictionary<Type, FieldInfo[]> fieldsCache = new Dictionary<Type, FieldInfo[]>();

        /// The fields Unity serializes: public ones and [SerializeField] ones, not static, readonly or [NonSerialized].
        public static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldsCache.TryGetValue(type, out var fields))
                return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !engineBases.Contains(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.Name.Contains("k__BackingField") && !f.IsDefined(typeof(SerializeField), false))
                        continue;
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) && !IsOdinSerialized(f))
                        continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || f.IsDefined(typeof(SerializeReference), false) || IsOdinSerialized(f))
                        list.Add(f);
                }
            }
            fieldsCache[type] = fields = list.ToArray();
            return fields;
        }

        static bool IsSerializableClass(Type type)
            => type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type)
               && !typeof(Delegate).IsAssignableFrom(type) && type != typeof(string) && !IsCollection(type)
               && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        static bool IsCollection(Type type) => type.IsArray || IsList(type);

        static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        static Type ElementType(Type type) => type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];

        /// Unity never leaves a serialized string, array, list or serializable class null.
        public static void ApplyDefaults(object target) => ApplyDefaults(target, 0);

        static void ApplyDefaults(object target, int depth)
        {
            if (depth > MaxDepth)
                return;
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null)
                    continue;
                var type = f.FieldType;
                if (type == typeof(string))
                    f.SetValue(target, "");
                else if (type.IsArray)
                    f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (IsList(type))
                    f.SetValue(target, Activator.CreateInstance(type));
                else if (IsSerializableClass(type) && !f.IsDefined(typeof(SerializeReference), false))
                {
                    var value = Activator.CreateInstance(type, true);
                    ApplyDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        /// Copies the serialized state of one object onto another, as Instantiate does; references to objects
        /// inside the copied hierarchy point at their copies.
        public static void CopySerialized(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, 0));
        }

        static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var copy) ? copy : o;
                case string _:
                    return value;
                case Array array:
                {
                    var result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++)
                        result.SetValue(CopyValue(array.GetValue(i), array.GetType().GetElementType(), map, depth + 1), i);
                    return result;
                }
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type.IsValueType)
                return value;
            if (IsList(type))
            {
                var result = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                    result.Add(CopyValue(item, ElementType(type), map, depth + 1));
                return result;
            }
            if (depth < MaxDepth && IsSerializableClass(type))
            {
                var result = Activator.CreateInstance(type, true);
                foreach (var f in SerializedFields(type))
                    f.SetValue(result, CopyValue(f.GetValue(value), f.FieldType, map, depth + 1));
                return result;
            }
            return value;
        }

        // PLACEHOLDERS

        /// A blank object of the given component type, active in the current scene, with blank placeholders in
        /// its serialized component fields, as a scene would have wired them.
        public static Component Placeholder(Type type, string name = null, Transform parent = null)
            => Placeholder(name ?? type.Name, parent, type).GetComponent(type);

        /// A blank active object holding the given component types (their Awake runs once all are added).
        public static GameObject Placeholder(string name, Transform parent, params Type[] types) => Placeholder(name, parent, null, types);

        /// The same, with a step that runs on the blank objects before they become active (as a scene's saved state).
        public static GameObject Placeholder(string name, Transform parent, Action<GameObject> beforeActivation, params Type[] types)
        {
            // Dormant (as a prefab) while it is built, so that no message runs before it is complete.
            var go = new GameObject(name, typeof(RectTransform)) { isPrefab = true };
            go.transform.SetParentRaw(parent);
            foreach (var type in types)
                Fill(go, type, new HashSet<Type>(), 0);
            beforeActivation?.Invoke(go);
            go.isPrefab = false;
            Lifecycle.RefreshHierarchy(go);
            return go;
        }

        /// A prefab: an inactive template of the given component type that Instantiate copies.
        public static Component Prefab(Type type, string name = null)
        {
            var go = new GameObject(name ?? type.Name, typeof(RectTransform)) { isPrefab = true };
            return Fill(go, type, new HashSet<Type>(), 0);
        }

        /// The type a blank object gets for a field or requirement of an abstract engine type (TMP_Text: a TextMeshProUGUI).
        public static Type Concrete(Type type)
            => !type.IsAbstract || type.Assembly != typeof(Object).Assembly
                ? type
                : type.Assembly.GetTypes().Where(t => !t.IsAbstract && type.IsAssignableFrom(t)).OrderBy(t => t.Name, StringComparer.Ordinal).FirstOrDefault() ?? type;

        /// An engine UI component as Unity's UI menu makes it: a button's image on its object, an input field's text and a
        /// dropdown's caption in a child.
        static Component AsMadeByTheUIMenu(Component component)
        {
            foreach (var f in SerializedFields(component.GetType()).Where(f => f.GetValue(component) is null || f.GetValue(component) is Object o && o == null))
            {
                if (f.Name == "m_TargetGraphic")
                    f.SetValue(component, component.GetComponent(f.FieldType) ?? component.gameObject.AddComponent(Concrete(f.FieldType)));
                else if (f.Name == "m_TextComponent" || f.Name == "m_CaptionText")
                {
                    var child = new GameObject(f.Name == "m_TextComponent" ? "Text" : "Label", typeof(RectTransform));
                    child.transform.SetParentRaw(component.transform);
                    f.SetValue(component, child.AddComponent(Concrete(f.FieldType)));
                }
            }
            return component;
        }

        static bool IsContent(FieldInfo f)
            => f.Name == "content" && (f.FieldType == typeof(GameObject) || typeof(Transform).IsAssignableFrom(f.FieldType));

        static bool IsComponentCollection(Type type, out Type elementType)
        {
            elementType = IsCollection(type) ? Concrete(ElementType(type)) : null;
            return elementType != null && typeof(Component).IsAssignableFrom(elementType) && !elementType.IsAbstract;
        }

        static Component Fill(GameObject go, Type type, HashSet<Type> path, int depth)
        {
            type = Concrete(type);
            var component = type == typeof(Transform) || type == typeof(RectTransform)
                ? go.transform
                : go.GetComponent(type) ?? go.AddComponent(type);
            if (type.Assembly == typeof(Object).Assembly)
                return AsMadeByTheUIMenu(component);
            if (depth >= MaxDepth || !path.Add(type))
                return component;
            // A panel's or popup's references sit inside its content object, as the game's prefabs are built (its blend
            // overlay aside): the content is made first and holds the others.
            var fields = SerializedFields(type).OrderBy(f => IsContent(f) ? 0 : 1).ToArray();
            var holder = go.transform;
            foreach (var f in fields)
            {
                var fieldType = Concrete(f.FieldType);
                var parent = IsContent(f) || f.Name.IndexOf("blend", StringComparison.OrdinalIgnoreCase) >= 0 ? go.transform : holder;
                var current = f.GetValue(component);
                if (current is ICollection collection ? collection.Count > 0 : current != null && !(current is Object o && o == null))
                    continue;
                if (IsContent(f))
                {
                    var content = new GameObject(f.Name, typeof(RectTransform));
                    content.transform.SetParentRaw(go.transform);
                    f.SetValue(component, fieldType == typeof(GameObject) ? content : content.transform);
                    holder = content.transform;
                }
                else if (fieldType == typeof(GameObject))
                {
                    var child = new GameObject(f.Name, typeof(RectTransform));
                    child.transform.SetParentRaw(parent);
                    f.SetValue(component, child);
                }
                else if (fieldType == typeof(RectTransform) || fieldType == typeof(Transform))
                {
                    var child = new GameObject(f.Name, typeof(RectTransform));
                    child.transform.SetParentRaw(parent);
                    f.SetValue(component, child.transform);
                }
                else if (typeof(ScriptableObject).IsAssignableFrom(fieldType) || typeof(Object).IsAssignableFrom(fieldType) && !typeof(Component).IsAssignableFrom(fieldType))
                {
                    f.SetValue(component, Resources.Load(fieldType.Name, fieldType));
                }
                else if (IsComponentCollection(fieldType, out var elementType) && !path.Contains(elementType))
                {
                    var child = new GameObject(f.Name, typeof(RectTransform));
                    child.transform.SetParentRaw(parent);
                    var element = Fill(child, elementType, path, depth + 1);
                    if (fieldType.IsArray)
                    {
                        var array = Array.CreateInstance(ElementType(fieldType), 1);
                        array.SetValue(element, 0);
                        f.SetValue(component, array);
                    }
                    else
                    {
                        var list = (IList)Activator.CreateInstance(fieldType);
                        list.Add(element);
                        f.SetValue(component, list);
                    }
                }
                else if (typeof(Component).IsAssignableFrom(fieldType) && f.Name.StartsWith("blend", StringComparison.Ordinal))
                {
                    // The blend overlay is one object: its image and the button that closes the popup.
                    var blend = go.transform.Find("blend")?.gameObject ?? new GameObject("blend", typeof(RectTransform));
                    blend.transform.SetParentRaw(go.transform);
                    f.SetValue(component, Fill(blend, fieldType, path, depth + 1));
                }
                else if (typeof(Component).IsAssignableFrom(fieldType) && !fieldType.IsAbstract && !path.Contains(fieldType))
                {
                    var isPrefab = f.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
                    var child = new GameObject(f.Name, typeof(RectTransform)) { isPrefab = isPrefab };
                    if (!isPrefab)
                        child.transform.SetParentRaw(parent);
                    f.SetValue(component, Fill(child, fieldType, path, depth + 1));
                }
            }
            path.Remove(type);
            return component;
        }
    }
}
