/*
 * Pooled goods visuals: Get and Release pairs for single goods and piles, each keyed by good name,
 * with a parent Transform passed when getting.
 */
using Rendania.Buildings;
using UniRx;
using UnityEngine;

namespace Rendania.Services {
public interface IItemsPoolService : IGameService {
  GameObject GetGood(string goodName, Transform parent);
  GoodsPile GetPile(string goodName, Transform parent);
  void ReleaseGood(string goodName, GameObject go);
  void ReleasePile(string goodName, GoodsPile pile);
}
}
