/*
 * Each good name maps to a prefab that serves as its key in the shared pool. Returns use the same
 * lookup, so an object goes back under the prefab it was taken from while the good's settings stay
 * unchanged.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Services {
// Goods carried and piled on the map, taken from the pool: each good's own prefab, or the default one.
public class ItemsPoolService : GameService, IItemsPoolService {
  IPoolService Pool => GameServices.PoolService;

  public GameObject GetGood(string goodName, Transform parent) => Pool.Get(GetGoodPrefab(goodName), parent);

  public GoodsPile GetPile(string goodName, Transform parent) => Pool.Get(GetPilePrefab(goodName), parent);

  public void ReleaseGood(string goodName, GameObject go) => Pool.Return(GetGoodPrefab(goodName), go);

  public void ReleasePile(string goodName, GoodsPile pile) => Pool.Return(GetPilePrefab(goodName), pile);

  GameObject GetGoodPrefab(string goodName) {
    var prefab = Settings.GetGood(goodName).prefab;
    // Goods without a prefab of their own share the default, so they are pooled together under it.
    return prefab != null ? prefab : Prefabs.DefaultGoodPrefab;
  }

  GoodsPile GetPilePrefab(string goodName) {
    var prefab = Settings.GetGood(goodName).pilePrefab;
    return prefab != null ? prefab : Prefabs.DefaultGoodsPilePrefab;
  }
}
}
