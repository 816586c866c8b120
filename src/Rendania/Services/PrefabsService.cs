/*
 * Loads the prefab for a MonoBehaviour type from Resources, using the path PrefabAttribute gives
 * for that type. It then creates a copy under the optional parent and asserts that the prefab
 * exists when assertions are on.
 */
using UnityEngine;
using UnityEngine.Assertions;
using Debug = UnityEngine.Debug;

namespace Rendania.Services
{
	public class PrefabsService : Service, IPrefabsService
	{
		public T GetInstance<T>(Transform parent = null) where T : MonoBehaviour
		{
			var prefab = Resources.Load<T>(View.PrefabAttribute.PrefabPath<T>());

			if (DebugModes.Assertions)
			{
				Assert.IsNotNull(prefab, $"Can't find prefab for {typeof(T).Name} in {View.PrefabAttribute.PrefabPath<T>()}");
			}

			return UnityEngine.Object.Instantiate(prefab, parent);
		}
	}
}
