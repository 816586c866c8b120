/*
 * Keeps the settlement's shared stock in one main storage and adds to it over time. Each frame,
 * OnUpdate pays out the per-minute goods once per minute of game time, and pays out the per-minute
 * water in proportion to the time that has passed. The per-minute lists and their timers live in
 * the game state's effects, so they carry over in a save. Building storages are registered by
 * their owner's id as local storages, beside the main one, and are searched by distance when
 * looking for goods.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services {
// The settlement's goods are counted in the main storage: the first storage building of the settlement,
// whose goods every other storage building shares. A new game starts with the embark goods in it.
public class StorageService : GameService, IStorageService {

  /// <summary>
  /// Sixty seconds of game time, the period of the per-minute goods and the unit that scales the
  /// water rates.
  /// </summary>
  const float goodsPerMinuteInterval = 60f;

  Storage main;

  /// <summary>
  /// Picked once and then cached: the storage with the lowest Id, so at least one storage building
  /// must exist on first use.
  /// </summary>
  public Storage Main => main ??= Serviceable.BuildingsService.Storages.Values.OrderBy(s => s.Id).First();
  public Dictionary<int, BuildingStorage> LocalStorages { get; } = new Dictionary<int, BuildingStorage>();

  EffectsState Effects => Serviceable.StateService.Effects;

  protected override IService[] GetDependencies() => new IService[] {
      Serviceable.StateService,
      Serviceable.BuildingsService,
      Serviceable.MapGenerationService
  };

  protected override UniTask OnLoading() {
    // Only a new game gets the embark goods; a loaded save already holds its stored amounts.
    if (!Serviceable.WasLoaded) {
      Main.Store(Serviceable.MetaStateService.GameConditions.embarkGoods);
    }

    Serviceable.RXService.EveryUpdate().Subscribe(_ => OnUpdate()).AddTo(destroyDisposables);
    return base.OnLoading();
  }

  public Storage GetStorage() => Main;

  /// <summary>
  /// Squared distance from the storage's center sorts the same way as true distance without a
  /// square root; the result is null when no storage can take the good.
  /// </summary>
  public Storage GetStorageFor(Vector3 position, Good good) =>
      Serviceable.BuildingsService.Storages.Values
          .Where(s => s.CanStore(good))
          .OrderBy(s => (s.Center - position).sqrMagnitude)
          .FirstOrDefault();

  public int GetAmount(string goodName) => Main.GetAmount(goodName);

  public bool WasDiscovered(string name) => Main.Goods.WasCollected(name);

  #region Per minute

  public void AddsGoodPerMinute(Good good) => Effects.goodsPerMinute.Add(good);

  public void RemoveGoodPerMinute(Good good) => Effects.goodsPerMinute.Remove(good);

  public void AddsWaterPerMinute(WaterModel water, int amount) =>
      Effects.waterPerMinute[water.Name] = Effects.waterPerMinute.GetValueOrDefault(water.Name) + amount;

  public void RemoveWaterPerMinute(WaterModel water, int amount) {
    Effects.waterPerMinute[water.Name] -= amount;
    if (Effects.waterPerMinute[water.Name] <= 0) {
      Effects.waterPerMinute.Remove(water.Name);
      Effects.waterPerMinuteProgress.Remove(water.Name);
    }
  }

  void OnUpdate() {
    // Goods come in whole batches: the full list is stored once per minute, and the next tick
    // counts from the current time, so a late frame delays later ticks instead of paying twice.
    if (Serviceable.GameTime >= Effects.nextGoodsPerMinTick) {
      Main.Store(Effects.goodsPerMinute);
      Effects.nextGoodsPerMinTick = Serviceable.GameTime + goodsPerMinuteInterval;
    }

    // Water follows the exact time since the last frame: at 3 per minute, a 0.5 s frame gives 3 ×
    // 0.5 / 60 = 0.025 units, which build up in AddWater.
    var minutes = (Serviceable.GameTime - Effects.lastWaterPerMinTick) / goodsPerMinuteInterval;
    Effects.lastWaterPerMinTick = Serviceable.GameTime;
    foreach (var pair in Effects.waterPerMinute) {
      AddWater(Serviceable.Settings.Waters.First(w => w.Name == pair.Key), pair.Value * minutes);
    }
  }

  // water comes in whole units, the rest waits in the progress; tanks that are full take none
  void AddWater(WaterModel water, float amount) {
    var progress = Effects.waterPerMinuteProgress.GetValueOrDefault(water.Name) + amount;
    var whole = Mathf.FloorToInt(progress);
    // The fraction is kept even when full tanks refuse the whole units, which are then dropped: a
    // progress of 1.4 yields 1 unit and keeps 0.4.
    Effects.waterPerMinuteProgress[water.Name] = progress - whole;

    if (whole > 0 && !Serviceable.RainpunkService.AreTanksFull(water)) {
      Main.Store(new Good(water.good.Name, whole));
    }
  }

  #endregion

  #region Local storages

  public void Register(BuildingStorage storage) => LocalStorages[storage.Owner.Id] = storage;

  public void Unregister(BuildingStorage storage) => LocalStorages.Remove(storage.Owner.Id);

  /// <summary>
  /// A building's own registered storage comes before the one the buildings service holds for that
  /// id.
  /// </summary>
  public IStorage GetStorage(int id) =>
      LocalStorages.TryGetValue(id, out var local) ? local : Serviceable.BuildingsService.GetStorage(id);

  // the nearest building storage that holds the good
  public IStorage GetLocalStorageWith(string goodName, Vector2 pos) =>
      LocalStorages.Values
          .Where(s => s.GetAmount(goodName) > 0)
          .OrderBy(s => (s.Owner.EntranceCenter - pos).sqrMagnitude)
          .FirstOrDefault();

  /// <summary>
  /// Measured between the two entrances against the logistics config's maximum.
  /// </summary>
  public bool InDistance(IStorage storage, Building building) =>
      Vector2.Distance(storage.Owner.EntranceCenter, building.EntranceCenter) <= Serviceable.Settings.logisticConfig.maxLocalStorageDistance;

  #endregion

}
}
