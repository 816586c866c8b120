/*
 * Pools GameObject and Component instances by prefab. Each Get has a matching Return that takes
 * the prefab along with the instance.
 */
using UnityEngine;

namespace Rendania.Services
{
    public interface IPoolService : IGameService
    {
        GameObject Get(GameObject prefab, Transform parent = null, bool enable = true);
        void Return(GameObject prefab, GameObject instance);
        T Get<T>(T prefab, Transform parent = null, bool enable = true)
            where T : Component;
        void Return<T>(T prefab, Component instance)
            where T : Component;
    }
}
