// Stand-in for the part of Unity that calls the MonoBehaviour messages (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnDestroy ...) when objects are created, activated, enabled and destroyed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var method))
                return method;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
                if (method != null)
                    break;
            }
            methods[(type, name)] = method;
            return method;
        }

        internal static void Call(Behaviour behaviour, string name)
        {
            var method = Find(behaviour.GetType(), name);
            if (method == null)
                return;
            try
            {
                // Unity runs a Start that returns IEnumerator as a coroutine; here the returned
                // iterator is dropped, so none of that method's body runs.
                method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        internal static void Call(Behaviour behaviour, string name, object argument)
        {
            var method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new[] { argument.GetType() }, null);
            try
            {
                method?.Invoke(behaviour, new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        /// Brings a behaviour's Awake/OnEnable/OnDisable calls in line with its object's state.
        internal static void Refresh(Behaviour b)
        {
            if (b.isDestroyed || b.owner == null)
                return;
            var active = b.owner.activeInHierarchy && !b.owner.destroying;
            if (active && !b.awakened)
            {
                b.awakened = true;
                if (b is MonoBehaviour mb)
                {
                    FrameLoop.Behaviours.Add(mb);
                    FrameLoop.PendingStart.Add(mb);
                }
                Call(b, "Awake");
                if (b.isDestroyed)
                    return;
            }
            var shouldBeEnabled = active && b.enabledState && b.awakened;
            if (shouldBeEnabled && !b.onEnableCalled)
            {
                b.onEnableCalled = true;
                Call(b, "OnEnable");
            }
            else if (!shouldBeEnabled && b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Call(b, "OnDisable");
            }
        }

        internal static void RefreshHierarchy(GameObject root)
        {
            foreach (var go in root.Subtree().ToList())
                foreach (var b in go.components.OfType<Behaviour>().ToList())
                    Refresh(b);
        }

        internal static void Destroy(Behaviour b)
        {
            if (b.isDestroyed)
                return;
            if (b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Call(b, "OnDisable");
            }
            if (b.awakened)
                Call(b, "OnDestroy");
            if (b is MonoBehaviour mb)
            {
                FrameLoop.Behaviours.Remove(mb);
                FrameLoop.PendingStart.Remove(mb);
            }
        }

        internal static void Broadcast(string name, object argument = null)
        {
            foreach (var b in FrameLoop.Behaviours.ToArray())
                if (b.isActiveAndEnabled)
                {
                    if (argument == null) Call(b, name);
                    else Call(b, name, argument);
                }
        }
    }
}
