/*
 * Pools are kept per prefab, each as a stack, so the last instance returned is the first handed
 * out again. Get moves a pooled instance under the new parent or instantiates a fresh one. Return
 * only disables an instance and pushes it, leaving its parent and other state as they were. The
 * generic overloads work on the components' game objects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Services
{
    // Reuses instances of prefabs: a returned instance is disabled and kept until the same prefab is asked for again.
    // Instances destroyed meanwhile (with their parent or scene) are skipped.
    public class PoolService : Service, IPoolService
    {
        readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();

        public GameObject Get(GameObject prefab, Transform parent = null, bool enable = true)
        {
            var instance = TakeFromPool(prefab);
            // A destroyed instance left in a stack compares equal to null under Unity's overloaded
            // ==, so TakeFromPool pops past it rather than handing it out.
            if (instance == null)
            {
                instance = Object.Instantiate(prefab, parent);
            }
            else
            {
                // Passing false keeps the instance's local position, rotation and scale rather
                // than its world placement.
                instance.transform.SetParent(parent, false);
            }

            instance.SetActive(enable);
            return instance;
        }

        public void Return(GameObject prefab, GameObject instance)
        {
            instance.SetActive(false);
            GetPool(prefab).Push(instance);
        }

        public T Get<T>(T prefab, Transform parent = null, bool enable = true) where T : Component
        {
            return Get(prefab.gameObject, parent, enable).GetComponent<T>();
        }

        public void Return<T>(T prefab, Component instance) where T : Component
        {
            Return(prefab.gameObject, instance.gameObject);
        }

        GameObject TakeFromPool(GameObject prefab)
        {
            var pool = GetPool(prefab);
            while (pool.Count > 0)
            {
                var instance = pool.Pop();
                if (instance != null)
                    return instance;
            }

            return null;
        }

        Stack<GameObject> GetPool(GameObject prefab)
        {
            if (!pools.TryGetValue(prefab, out var pool))
            {
                pool = new Stack<GameObject>();
                pools[prefab] = pool;
            }

            return pool;
        }

        public override void OnDestroy()
        {
            // Clearing drops only the references; the pooled instances themselves are not
            // destroyed here.
            pools.Clear();
            base.OnDestroy();
        }
    }
}
