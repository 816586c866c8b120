// Stand-in for Unity's UnityEngine.Object: identity, Unity's "== null" for destroyed objects,
// Instantiate (a copy of the serialized state), Destroy at the end of the frame, DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int instanceId = Interlocked.Increment(ref nextId);
        string objectName;

        internal bool isDestroyed;
        internal event Action Destroyed;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        public override string ToString() => $"{name} ({GetType().FullName})";

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !IsAlive(this);

        public override int GetHashCode() => instanceId;

        static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.isDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            var aNull = !IsAlive(a);
            var bNull = !IsAlive(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => IsAlive(o);

        // INSTANTIATE

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Clone(original, parent, true, (position, rotation));

        static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3, Quaternion)? pose)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");

            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)ScriptableObject.CreateInstance(so.GetType());
                Serializer.CopySerialized(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }

            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                var copyConstructor = original.GetType().GetConstructor(new[] { original.GetType() });
                var copy = copyConstructor != null ? (Object)copyConstructor.Invoke(new object[] { original }) : (Object)original.MemberwiseClone();
                copy.instanceId = Interlocked.Increment(ref nextId);
                copy.Destroyed = null;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            var clone = GameObject.CloneShell(sourceGo, map);
            clone.name = sourceGo.name + "(Clone)";
            GameObject.CopyComponents(map);

            if (pose.HasValue)
            {
                clone.transform.SetParent(parent, false);
                clone.transform.position = pose.Value.Item1;
                clone.transform.rotation = pose.Value.Item2;
            }
            else if (parent != null)
            {
                if (worldPositionStays)
                {
                    clone.transform.SetParent(parent, false);
                    clone.transform.position = sourceGo.transform.position;
                }
                else
                {
                    clone.transform.SetParent(parent, false);
                }
            }

            clone.ActivateHierarchy();
            return original is Component c ? map[c] : clone;
        }

        // DESTROY

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (obj == null)
                return;
            if (t > 0f)
            {
                var at = Time.time + t;
                void Check()
                {
                    if (Time.time < at) return;
                    FrameLoop.Updating -= Check;
                    Destroy(obj);
                }
                FrameLoop.Updating += Check;
                return;
            }
            if (!FrameLoop.PendingDestroy.Contains(obj))
                FrameLoop.PendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj) => DestroyNow(obj);

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.isDestroyed)
                return;
            switch (obj)
            {
                case GameObject go:
                    go.DestroyHierarchy();
                    break;
                case Transform t:
                    t.gameObject.DestroyHierarchy();
                    break;
                case Component c:
                    c.gameObject.RemoveComponent(c);
                    break;
                default:
                    obj.MarkDestroyed();
                    break;
            }
        }

        internal void MarkDestroyed()
        {
            if (isDestroyed)
                return;
            isDestroyed = true;
            var handlers = Destroyed;
            Destroyed = null;
            handlers?.Invoke();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        // FIND

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only active GameObjects and the components on them are searched, so a
            // ScriptableObject is never found here, while Unity also returns loaded
            // ScriptableObject instances.
            if (typeof(GameObject).IsAssignableFrom(typeof(T)))
                return GameObject.All.Where(g => g.activeInHierarchy).OfType<T>().ToArray();
            return GameObject.All.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }
}
