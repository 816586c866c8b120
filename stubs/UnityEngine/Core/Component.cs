// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get => owner;
            internal set => owner = value;
        }

        public Transform transform => owner?.transform;

        public override string name
        {
            get => owner?.name;
            set { if (owner != null) owner.name = value; }
        }

        public bool CompareTag(string value) => owner.CompareTag(value);

        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledState = true;
        internal bool awakened;
        internal bool started;
        internal bool onEnableCalled;

        public bool enabled
        {
            get => enabledState;
            set
            {
                if (enabledState == value)
                    return;
                enabledState = value;
                Lifecycle.Refresh(this);
            }
        }

        public bool isActiveAndEnabled => !isDestroyed && enabledState && owner != null && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour { }
}
