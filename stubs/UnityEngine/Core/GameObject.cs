// Stand-in for Unity's UnityEngine.GameObject: components, the hierarchy's active state and its lifecycle calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        internal bool isPrefab;
        internal int sceneHandle;

        Transform transformComponent;
        bool active = true;

        public GameObject(string name) : this(name, Array.Empty<Type>()) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Register();
            SetTransform(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        GameObject(bool shell)
        {
            Register();
        }

        void Register()
        {
            sceneHandle = SceneManager.LoadingSceneHandle;
            All.Add(this);
        }

        void SetTransform(Transform t)
        {
            t.gameObject = this;
            transformComponent = t;
            components.Insert(0, t);
        }

        public Transform transform => transformComponent;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here, and CompareTag only compares strings; Unity checks
        /// tags against the project's tag list and reports an error for one that is not defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored as the layer here, while Unity accepts only 0 to 31 and reports an
        /// error otherwise.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf => active;

        public bool activeInHierarchy
            => !isDestroyed && active && !isPrefab
               && (transformComponent?.parent == null || transformComponent.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            Lifecycle.RefreshHierarchy(this);
        }

        public bool CompareTag(string value) => tag == value;

        // COMPONENTS

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
                return ReplaceWithRectTransform();
            if (typeof(Transform).IsAssignableFrom(type))
                return transformComponent;

            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                    if (required != null && GetComponent(required) == null && !Serializer.Concrete(required).IsAbstract)
                        AddComponent(Serializer.Concrete(required));

            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            Serializer.ApplyDefaults(component);
            if (component is Behaviour behaviour)
                Lifecycle.Refresh(behaviour);
            return component;
        }

        RectTransform ReplaceWithRectTransform()
        {
            if (transformComponent is RectTransform rect)
                return rect;
            var old = transformComponent;
            rect = new RectTransform();
            rect.CopyFrom(old);
            components.Remove(old);
            SetTransform(rect);
            old.isDestroyed = true;
            return rect;
        }

        internal void RemoveComponent(Component component)
        {
            if (component is Behaviour behaviour)
                Lifecycle.Destroy(behaviour);
            components.Remove(component);
            component.MarkDestroyed();
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.isDestroyed && type.IsInstanceOfType(c));

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() => components.Where(c => !c.isDestroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
            => Subtree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                    continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default;
        }

        internal IEnumerable<GameObject> Subtree(bool includeInactive = true)
        {
            if (!includeInactive && !activeInHierarchy)
                yield break;
            yield return this;
            foreach (var child in transform.children.ToArray())
            foreach (var g in child.gameObject.Subtree(includeInactive))
                yield return g;
        }

        // FIND

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.Trim('/').Split('/');
                var root = All.FirstOrDefault(g => g.activeInHierarchy && g.transform.parent == null && g.name == parts[0]);
                var found = root?.transform.Find(string.Join("/", parts.Skip(1)));
                return parts.Length == 1 ? root : found?.gameObject;
            }
            return All.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag) => All.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

        // CLONING AND DESTRUCTION (used by Object.Instantiate/Destroy)

        internal static GameObject CloneShell(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(true) { name = source.name, tag = source.tag, layer = source.layer, active = source.active };
            map[source] = clone;
            foreach (var component in source.components.Where(c => !c.isDestroyed))
            {
                if (component is Transform t)
                {
                    var copy = t is RectTransform ? new RectTransform() : new Transform();
                    copy.CopyFrom(t);
                    clone.SetTransform(copy);
                    map[t] = copy;
                    continue;
                }
                var instance = (Component)Activator.CreateInstance(component.GetType(), true);
                instance.gameObject = clone;
                clone.components.Add(instance);
                map[component] = instance;
            }
            foreach (var child in source.transform.children)
                CloneShell(child.gameObject, map).transform.SetParentRaw(clone.transform);
            return clone;
        }

        internal static void CopyComponents(Dictionary<Object, Object> map)
        {
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component source && !(source is Transform))
                {
                    Serializer.CopySerialized(source, pair.Value, map);
                    if (source is Behaviour b)
                        ((Behaviour)pair.Value).enabledState = b.enabledState;
                }
            }
        }

        internal void ActivateHierarchy() => Lifecycle.RefreshHierarchy(this);

        internal void DestroyHierarchy()
        {
            if (isDestroyed)
                return;
            var all = Subtree().ToList();
            foreach (var go in all)
                go.destroying = true;
            foreach (var go in all)
                foreach (var b in go.components.OfType<Behaviour>().ToArray())
                    Lifecycle.Destroy(b);
            transform.SetParentRaw(null);
            foreach (var go in all)
            {
                foreach (var c in go.components.ToArray())
                    c.MarkDestroyed();
                go.MarkDestroyed();
                All.Remove(go);
            }
        }

        internal bool destroying;
    }
}
