/*
 * Exposes a main Storage and building storages keyed by int. Storages can be looked up by 3D
 * position and good, by id, or by good name near a 2D position. Goods and water can be added to or
 * removed from per-minute figures, and building storages are registered and unregistered.
 */
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Services {
public interface IStorageService : IGameService {

  Storage Main { get; }
  Dictionary<int, BuildingStorage> LocalStorages { get; }

  Storage GetStorage();

  /// <summary>
  /// Takes a Vector3, while GetLocalStorageWith takes a Vector2, so callers convert between the
  /// two.
  /// </summary>
  Storage GetStorageFor(Vector3 position, Good good);

  int GetAmount(string goodName);

  bool WasDiscovered(string name);

  void AddsGoodPerMinute(Good good);

  void RemoveGoodPerMinute(Good good);

  void AddsWaterPerMinute(WaterModel water, int amount);

  void RemoveWaterPerMinute(WaterModel water, int amount);

  void Register(BuildingStorage storage);
  void Unregister(BuildingStorage storage);

  IStorage GetStorage(int id);

  IStorage GetLocalStorageWith(string goodName, Vector2 pos);
  bool InDistance(IStorage storage, Building building);

}
}
