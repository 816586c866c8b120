/*
 * Returns an instance for a MonoBehaviour type, optionally under a parent Transform.
 */
using UnityEngine;

namespace Rendania.Services
{
    public interface IPrefabsService : IService
    {
        T GetInstance<T>(Transform parent = null) where T : MonoBehaviour;
    }
}
