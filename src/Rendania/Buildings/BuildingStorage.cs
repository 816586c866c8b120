/*
 * Wraps a building's goods collection as a storage with a capacity and registers it with the
 * storage service in SetUp; OnDestroy unregisters it only while the game is active. Unloading to
 * the main storage is due once the goods reach the unload limit or an unload was requested.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
// Storage of a single building (e.g. products of a camp waiting to be taken to the main storage).
public class BuildingStorage : GameMB, IStorage {
  Building owner;
  BuildingGoodsCollection goods;
  int capacity;

  public Building Owner => owner;
  public BuildingGoodsCollection Goods => goods;
  public int Capacity => capacity;

  public void SetUp(Building owner, BuildingGoodsCollection goods, int capacity) {
    this.owner = owner;
    this.goods = goods;
    this.capacity = capacity;
    // A negative limit means none is set yet, so the default for this building's name is used.
    if (goods.unloadLimit < 0) {
      goods.unloadLimit = StorageLimitsService.GetDefaultLimit(owner.Name);
    }
    StorageService.Register(this);
  }

  void OnDestroy() {
    if (IsGameActive) {
      StorageService.Unregister(this);
    }
  }

  public int GetAmount(string goodName) => goods.GetAmount(goodName);

  public bool IsAvailable(Good good) => goods.Contains(good);

  public void Store(Good good) => goods.Add(good);

  public void Lock(int owner, Good good) => goods.Lock(owner, good);

  public Good Take(int owner) => goods.Take(owner);

  /// <summary>
  /// The limit never exceeds capacity: with capacity 10, a limit of 15 gives 10, and so does a
  /// negative limit.
  /// </summary>
  public int GetUnloadLimit() => goods.unloadLimit < 0 ? capacity : Mathf.Min(goods.unloadLimit, capacity);

  public void SetLimit(int limit) {
    goods.unloadLimit = limit;
    StorageLimitsService.LimitChanged(owner.Name, limit);
  }

  public bool IsFull() => goods.FullSum() >= capacity;

  public bool ShouldBeUnloaded() => goods.Sum() > 0 && (goods.unloadRequested || goods.Sum() >= GetUnloadLimit());

  public bool CanUnloadBeRequested() => !goods.unloadRequested && goods.Sum() > 0;

  public void UnloadRequested() => goods.unloadRequested = true;

  public void UnloadFinished() {
    // The request stays on until the storage is empty, so ShouldBeUnloaded stays true after a
    // partial unload.
    if (goods.Sum() == 0) {
      goods.unloadRequested = false;
    }
  }
}
}
