/*
 * Acts as a storage building whose goods operations all go to the main storage's
 * LockedGoodsCollection, not to this building's own state. Goods can be stored or removed, or
 * locked for an owner id and then released back or taken out. Every change to the free stock posts
 * GoodAdded or GoodRemoved on the blackboard. The first deposit of a good never collected before
 * also posts OnGoodDiscovered. The rest ties the building into its base class's registration,
 * placement and blight lifecycle.
 */
using System.Collections.Generic;
using Rendania.Buildings.UI;
using Rendania.Model;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Serialization;
using UnityEngine.Internal;

namespace Rendania.Buildings {
public class Storage : Building, IStorage {
  public StorageState state;

  public StorageView view;

  public StorageModel model;

  public BuildingBlight blight;

  public override BuildingState BuildingState => state;

  public override BuildingView BuildingView => view;

  public override BuildingModel BuildingModel => model;

  /// <summary>
  /// This is resolved on every access, so every Storage instance reads and writes the same main
  /// collection.
  /// </summary>
  public LockedGoodsCollection Goods => GameMB.StorageService.Main.state.goods;

  Building IStorage.Owner => this;

  public void SetUp(StorageModel model, StorageState state) {
    this.model = model;
    this.state = state;
    blight.SetUp(this, state.blight);
  }

  public void Restore(StorageModel model, StorageState state) {
    SetUp(model, state);
    RestoreBuilding();
  }

  public bool CanStore(Good good) => CanStoreType(good.name);

  public void Store(Good good) {
    // Checked before Add, since after it the good would already count as collected.
    var newGoodDiscovered = !Goods.WasCollected(good.name);
    LogInfo($"Store {good} in main storage");
    Goods.Add(good);
    CallGoodAdded(good);
    if (newGoodDiscovered) {
      GameMB.GameBlackboardService.OnGoodDiscovered.OnNext(good.name);
    }
  }

  public void Store(IList<Good> goods) {
    foreach (var good in goods) Store(good);
  }

  public void Store(GoodRef[] goods) {
    foreach (var goodRef in goods) Store(goodRef.ToGood());
  }

  public void Store(GoodsCollection collection) {
    foreach (var pair in collection.goods) Store(new Good(pair.Key, pair.Value));
  }

  public bool CanStoreType(string goodName) => true;

  public bool IsAvailable(string goodName, int amount = 1) => Goods.Contains(new Good(goodName, amount));

  public bool IsAvailable(Good good) => Goods.Contains(good);

  public bool IsAvailable(GoodRef goodRef) => Goods.Contains(goodRef);

  public bool AreAllAvailable(Good[] goods) => Goods.Contains(goods);

  public bool AreAllAvailable(GoodRef[] goodRefs) => Goods.Contains(goodRefs);

  /// <summary>
  /// Stops at the first good in stock; an empty array gives false.
  /// </summary>
  public bool IsAnyAvailable(Good[] goods) {
    foreach (var good in goods) {
      if (IsAvailable(good)) {
        return true;
      }
    }

    return false;
  }

  public bool IsAnyAvailable(GoodRef[] goodRefs) {
    foreach (var goodRef in goodRefs) {
      if (IsAvailable(goodRef)) {
        return true;
      }
    }

    return false;
  }

  public bool HasLockedGoodFor(int owner) => Goods.ContainsLock(owner);

  public Good PeekLock(int owner) {
    // The assertion runs only when DebugModes.Assertions is on; otherwise the peek goes ahead
    // unchecked.
    if (DebugModes.Assertions) {
      Assert.IsTrue(HasLockedGoodFor(owner), $"{owner} want's to peek his locked good but there is none locked for this owner!");
    }

    return Goods.PeekLockedGood(owner);
  }

  /// <summary>
  /// Locked goods leave the free stock, so locking posts GoodRemoved now and the later Take posts
  /// nothing.
  /// </summary>
  public void Lock(int owner, Good good) {
    LogInfo($"Lock {good} for {owner}");
    Goods.Lock(owner, good);
    CallGoodRemoved(good);
  }

  public void Release(int owner) {
    // Peeks before Release, because once released the owner has no locked good left to read.
    LogInfo($"Release {Goods.PeekLockedGood(owner)}");
    var good = Goods.PeekLockedGood(owner);
    Goods.Release(owner);
    CallGoodAdded(good);
  }

  public Good Take(int owner) {
    LogInfo($"Take {Goods.PeekLockedGood(owner)}");
    return Goods.Take(owner);
  }

  /// <summary>
  /// Reuses the lock path under this building's own Id. One GoodRemoved is posted, and the good
  /// comes back from Take.
  /// </summary>
  public Good Take(Good good) {
    Lock(Id, good);
    return Take(Id);
  }

  public void Remove(Good good) {
    LogInfo($"Remove: {good}");
    Goods.Remove(good);
    CallGoodRemoved(good);
  }

  public void Remove(Good[] goods) {
    LogInfo($"Remove: {goods.Stringify()}");
    foreach (var good in goods) Remove(good);
  }

  public void Remove(GoodRef[] goodRefs) {
    LogInfo($"Remove: {goodRefs.Stringify()}");
    foreach (var goodRef in goodRefs) Remove(goodRef.ToGood());
  }

  public void RemoveAllOf(string goodName) {
    // Skips the removal and its GoodRemoved event when none of this good is held.
    if (GetAmount(goodName) == 0) {
      return;
    }
    
    Remove(new Good(goodName, GetAmount(goodName)));
  }

  public int GetAmount(string goodName) => Goods.GetAmount(goodName);

  public int GetFullAmount(string goodName) => Goods.GetFullAmount(goodName);

  protected override void Register() => GameMB.BuildingsService.Register(this);

  protected override void Unregister() => GameMB.BuildingsService.Unregister(this);

  protected override void OnRemoved() {
    // Only a placed storage's state is unregistered.
    if (state.placed) {
      GameMB.StateService.Unregister(state);
    }
  }

  protected override void OnPicked() => StoragePanel.Instance.Show(this);

  public bool HaveAvailableFood() => CountFood() > 0;

  /// <summary>
  /// Sums the amounts of every good the settings mark as eatable. For example, 5 of one eatable
  /// good and 3 of another give 8.
  /// </summary>
  public int CountFood() {
    var count = 0;
    foreach (var pair in Goods.goods) {
      if (MB.Settings.GetGood(pair.Key).eatable) {
        count += pair.Value;
      }
    }

    return count;
  }

  protected override void OnPlacingStarted() => view.ShowPlacingStarted(this);

  protected override void OnPlaced() => view.ShowPlaced();

  protected override void OnFinished() => GameMB.GameBlackboardService.StorageFinished.OnNext(this);

  protected override void RegisterState() => GameMB.StateService.Register(state);

  void CallGoodAdded(Good good) => GameMB.GameBlackboardService.GoodAdded.OnNext(good);

  void CallGoodRemoved(Good good) => GameMB.GameBlackboardService.GoodRemoved.OnNext(good);
  
  /// <summary>
  /// Blight needs both cysts set on the model and blight active in the game's conditions.
  /// </summary>
  public override bool HasBlight() => model.cystsAmount > 0 && GameMB.ConditionsService.IsBlightActive();

  public override BuildingBlight GetBuildingBlight() => blight;
  
  protected override void EditorSetUp() {
    base.EditorSetUp();
    this.EnsureComponent(ref view);
    this.EnsureComponent(ref blight);
  }
}
}
