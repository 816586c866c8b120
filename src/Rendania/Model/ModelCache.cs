/*
 * Lazy name-to-asset lookup built once, from the first array passed to Get or Contains. Arrays
 * passed later are ignored, so every call must pass the same array.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Assertions;

namespace Rendania.Model
{
    public class ModelCache<T> where T : SO
    {
        Dictionary<string, T> cache;

        public T Get(T[] arr, string name)
        {
            EnsureCache(arr);

            if (DebugModes.Assertions)
                Assert.IsTrue(Contains(arr, name), "Can't find " + typeof(T).Name + " " + name);

            // With assertions off, a missing name throws KeyNotFoundException here.
            return cache[name];
        }

        public bool Contains(T[] arr, string name)
        {
            EnsureCache(arr);
            return cache.ContainsKey(name);
        }

        void EnsureCache(T[] arr)
        {
            if (cache == null)
                cache = arr.ToDictionary(m => m.Name, m => m);
        }
    }
}
