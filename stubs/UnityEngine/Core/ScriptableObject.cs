// Stand-in for Unity's UnityEngine.ScriptableObject: data assets, created in code or loaded by Resources.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.name = "";
            Serializer.ApplyDefaults(instance);
            Lifecycle.Find(type, "Awake")?.Invoke(instance, null);
            Lifecycle.Find(type, "OnEnable")?.Invoke(instance, null);
            return instance;
        }
    }
}
