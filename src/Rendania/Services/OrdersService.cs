/*
 * Keeps the run's orders in the saved state and moves each one through its life: created, started,
 * picked, completed or failed. On loading it builds orders from the biome's order slots when the
 * state holds none. It then subscribes a per-frame update that starts orders whose time or
 * prerequisite order has come, and that counts down the timers of started, picked orders. Pickable
 * slots begin as empty orders and only get a model when one of their generated picks is chosen.
 * Each change is pushed through a subject so other code can react, and matching analytics are sent
 * alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Effects;
using Rendania.Model.Orders;
using Rendania.Services.Orders;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Services {
public class OrdersService : GameService, IOrdersService {
  private OrdersConfig Config => Serviceable.Settings.ordersConfig;

  public IObservable<OrderState> OnOrderStarted => orderStartedSubject;
  public IObservable<OrderState> OnOrderPicked => orderPickedSubject;
  public IObservable<OrderState> OnOrderCompleted => orderCompletedSubject;
  public IObservable<OrderState> OnOrderTrackingChanged => orderTrackingSubject;
  public IObservable<OrderState> OnOrderFailed => orderFailedSubject;

  /// <summary>
  /// This is the list held in the state service, so every change made here is written straight into
  /// the saved state.
  /// </summary>
  public List<OrderState> Orders => Serviceable.StateService.Orders.currentOrders;

  readonly Subject<OrderState> orderStartedSubject = new Subject<OrderState>();
  readonly Subject<OrderState> orderPickedSubject = new Subject<OrderState>();
  readonly Subject<OrderState> orderCompletedSubject = new Subject<OrderState>();
  readonly Subject<OrderState> orderTrackingSubject = new Subject<OrderState>();
  readonly Subject<OrderState> orderFailedSubject = new Subject<OrderState>();

  readonly OrdersMonitor monitor = new OrdersMonitor();
  readonly OrdersGenerator generator = new OrdersGenerator();

#region LIFECYCLE

  protected override IService[] GetDependencies() => new IService[] {
      Serviceable.StateService,
      Serviceable.ReputationService,
      Serviceable.StorageService,
      Serviceable.GameContentService,
      Serviceable.BiomeService,
  };

  /// <summary>
  /// SetUpOrders runs first, so the list exists before the per-frame update subscribes and starts
  /// reading it.
  /// </summary>
  protected override Cysharp.Threading.Tasks.UniTask OnLoading() {
    SetUpOrders();
    SetUpMonitor();
    SetUpUpdate();
    PrepareForEvents();
    return base.OnLoading();
  }

  void PrepareForEvents() {
    // At game result, picked orders that are still unfinished are reported as not completed.
    Serviceable.ReputationService.OnGameResult.Subscribe(OnGameResult).AddTo(destroyDisposables);
    Serviceable.GameBlackboardService.OnRelicOrderStarted.Subscribe(SendRelicOrderStartedAnalytics)
        .AddTo(destroyDisposables);
    Serviceable.GameBlackboardService.OnRelicOrderCompleted.Subscribe(SendRelicOrderCompletedAnalytics)
        .AddTo(destroyDisposables);
  }

  void SetUpUpdate() {
    Serviceable.RXService.EveryUpdate().Subscribe(Update).AddTo(destroyDisposables);
  }

  /// <summary>
  /// A non-null list means orders were restored from state, so nothing is generated. Only null
  /// triggers creation; an empty list is kept as it is.
  /// </summary>
  void SetUpOrders() {
    if (Orders != null) {
      return;
    }

    CreateEmptyOrders();
  }

  /// <summary>
  /// Debug orders replace normal generation entirely, so none of them is marked as timed by
  /// DrawTimedOrders.
  /// </summary>
  void CreateEmptyOrders() {
    if (ShouldCreateDebugOrders()) {
      CreateDebugOrders();
      return;
    }

    CreateOrders();
    DrawTimedOrders();
  }

  void CreateOrders() {
    Serviceable.StateService.Orders.currentOrders = new List<OrderState>();
    foreach (var slot in Serviceable.BiomeService.Orders.ordersSlots) {
      CreateOrderFor(slot);
    }
  }

  /// <summary>
  /// Take on the shuffled sequence marks a random subset as failable. For example, with 5 orders
  /// and an amount of 2, two random orders are flagged; an amount larger than the count flags all
  /// of them. OrderState is a reference type, because its fields are assigned through a foreach
  /// variable, so the flags land on the orders in Orders.
  /// </summary>
  void DrawTimedOrders() {
    var shuffledOrders = Orders.ShuffleToNew();
    foreach (var timedOrder in shuffledOrders.Take(GetTimedOrdersAmount())) {
      timedOrder.shouldBeFailable = true;
    }
  }

  /// <summary>
  /// A random entry from the biome's timedOrders is passed to the effects service, and its result
  /// is used as the count.
  /// </summary>
  static int GetTimedOrdersAmount()
      => Serviceable.EffectsService.GetTimedOrdersAmount(
          Serviceable.BiomeService.Orders.timedOrders.Random());

  /// <summary>
  /// Pickable tiers get an empty order with no model, which OrderPicked fills in later. Every other
  /// tier gets a generated order at once.
  /// </summary>
  void CreateOrderFor(OrderSlotModel slot) {
    if (slot.tier.pickable) {
      Orders.Add(CreateEmptyOrder(slot));
      return;
    }

    CreateRandomFullOrderFor(slot);
  }

  /// <summary>
  /// The null check on the generated model runs only when assertion debug mode is on.
  /// </summary>
  void CreateRandomFullOrderFor(OrderSlotModel slot) {
    var logics = generator.CreateRandomOrderFor(slot.tier);
    if (DebugModes.Assertions) {
      Assert.IsNotNull(logics,
          "Can't generate picks for tier "
          + slot.tier.Name + ". Not even a single order is unlocked, active and unique!");
    }

    Orders.Add(CreateFullOrder(slot.tier.Name, logics, slot.activeFrom));
  }

  /// <summary>
  /// The order counts as picked from the start. Its timer begins at the model's timeToFail, and set
  /// chooses which logics set supplies both the objectives and the Timed check.
  /// </summary>
  public OrderState CreateFullOrder(
      string tier, OrderModel model, float activeFrom, int set = 0) => new OrderState {
      setIndex = set,
      startTime = activeFrom,
      tierModel = tier,
      model = model.Name,
      picked = true,
      id = Serviceable.StateService.GetUniqueId(),
      anyObjectiveTimed = model.GetLogics(set).Any(o => o.Timed),
      objectives = CreateObjectives(model, set),
      tracked = Serviceable.ClientPrefsService.AutoTrackOrders.Value,
      timeLeft = model.timeToFail,
      seed = RNG.Int(),
  };

  /// <summary>
  /// The order has no model and is not picked. It keeps only the slot's tier, start time and
  /// difficulties.
  /// </summary>
  OrderState CreateEmptyOrder(OrderSlotModel slot) => new OrderState {
      startTime = slot.activeFrom,
      tierModel = slot.tier.Name,
      difficulty = slot.difficulties,
      id = Serviceable.StateService.GetUniqueId(),
      seed = RNG.Int(),
  };

  /// <summary>
  /// Objectives are built one per logic, in the same order. CanComplete relies on this when it
  /// pairs logics[index] with objectives[index].
  /// </summary>
  ObjectiveState[] CreateObjectives(OrderModel model, int setIndex)
      => Array.ConvertAll(model.GetLogics(setIndex),
          logic => new ObjectiveState { type = logic.Type });

  void SetUpMonitor() {
    monitor.Init(destroyDisposables);
  }

#endregion

#region ORDER UPDATES

  /// <summary>
  /// While effects block orders, nothing unlocks and no timer advances, so time left stays frozen.
  /// </summary>
  void Update() {
    if (AreOrdersBlocked()) {
      return;
    }

    UpdateLockedOrders();
    UpdateFailingOrders();
  }

  void UpdateLockedOrders() {
    foreach (var order in Orders) {
      if (ShouldUnlock(order)) {
        StartOrder(order);
      }
    }
  }

  /// <summary>
  /// Only orders that are both picked and started count down; empty, unpicked orders never time
  /// out.
  /// </summary>
  void UpdateFailingOrders() {
    foreach (var order in Orders) {
      if (order.picked && order.started) {
        UpdateFailingOrder(order, GetOrderModel(order));
      }
    }
  }

  /// <summary>
  /// For example, with 0.3 left and a delta of 0.5, the value clamps to 0 and the order fails in
  /// that same frame. Failing also sets completed, so FailOrder is reached only once per order.
  /// </summary>
  void UpdateFailingOrder(OrderState state, OrderModel model) {
    if (!model.canBeFailed) {
      return;
    }

    if (state.completed) {
      return;
    }

    state.timeLeft = Mathf.Max(0, state.timeLeft - Serviceable.GameTimeService.DeltaTime);
    if (state.timeLeft > 0f) {
      return;
    }

    FailOrder(state);
  }

  /// <summary>
  /// With the auto-complete preference on and all objectives met, running out of time completes the
  /// order instead of failing it. A failure still sets completed, so CountCompletedOrders includes
  /// failed orders and CountSuccessfullyCompletedOrders leaves them out.
  /// </summary>
  void FailOrder(OrderState state) {
    if (IsAutoCompleteEnabled()
        && CanComplete(state, GetOrderModel(state))) {
      CompleteOrder(state, GetOrderModel(state));
      return;
    }

    state.isFailed = true;
    state.completed = true;
    SendFailedAnalytics(state);
    Serviceable.SoundsManager.PlaySoundEffect(Serviceable.Sounds.OrderFailed);
    orderFailedSubject.OnNext(state);
  }

#endregion

#region ORDER START

  /// <summary>
  /// An order whose model has unlockAfter waits only for that model to be completed and ignores
  /// startTime. Because failures also set completed, a failed prerequisite unlocks it as well.
  /// Every other order starts once game time reaches startTime.
  /// </summary>
  bool ShouldUnlock(OrderState order) {
    if (order.started) {
      return false;
    }

    if (order.model.IsNotNone()
        && GetOrderModel(order).unlockAfter != null) {
      return IsCompleted(GetOrderModel(order).unlockAfter);
    }

    return Serviceable.GameTime >= order.startTime;
  }

  bool IsCompleted(OrderModel order) => Orders.Any(o => o.completed && o.model == order.Name);

  void StartOrder(OrderState order) {
    order.started = true;
    orderStartedSubject.OnNext(order);
  }

#endregion

#region COMPLETION

  /// <summary>
  /// The steps run in a fixed order: objectives, then rewards, then the completed mark. Analytics
  /// and the event fire last, so subscribers already see the order as completed.
  /// </summary>
  public void CompleteOrder(OrderState state, OrderModel model) {
    if (DebugModes.Assertions) {
      Assert.IsTrue(CanComplete(state, model));
    }

    CompleteObjectives(state, model);
    AddRewards(state);
    SetAsCompleted(state);
    SendCompletedAnalytics(state);
    orderCompletedSubject.OnNext(state);
  }

  /// <summary>
  /// Relic orders get no rewards and skip the regular completion analytics and event. The
  /// blackboard's OnRelicOrderCompleted, which PrepareForEvents also subscribes to, sends their
  /// analytics instead.
  /// </summary>
  public void CompleteRelicOrder(OrderState state, OrderModel model) {
    if (DebugModes.Assertions) {
      Assert.IsTrue(CanComplete(state, model));
    }

    CompleteObjectives(state, model);
    SetAsCompleted(state);
    Serviceable.GameBlackboardService.OnRelicOrderCompleted.OnNext(state);
  }

  /// <summary>
  /// In orders debug mode the logics are not completed, matching CanComplete, which returns true in
  /// that mode.
  /// </summary>
  void CompleteObjectives(OrderState state, OrderModel model) {
    if (DebugModes.Orders) {
      return;
    }

    foreach (var logic in model.GetLogics(state)) {
      logic.Complete();
    }
  }

  /// <summary>
  /// The model's per-order rewards are applied first, then its reputation reward.
  /// </summary>
  void AddRewards(OrderState order) {
    foreach (var reward in GetOrderModel(order).GetRewards(order)) {
      reward.Apply(EffectContextType.None);
    }

    GetOrderModel(order).reputationReward.Apply(EffectContextType.None);
  }

  void SetAsCompleted(OrderState order) {
    order.completed = true;
    order.completedTime = Serviceable.GameTime;
  }

  /// <summary>
  /// Every objective must pass. A model with no logics returns true without checking started,
  /// picked or completed.
  /// </summary>
  public bool CanComplete(OrderState state, OrderModel model) {
    for (var i = 0; i < model.GetLogics(state).Length; i++) {
      if (!CanComplete(state, model, i)) {
        return false;
      }
    }

    return true;
  }

  /// <summary>
  /// Orders debug mode skips every check, including started, picked and already-completed.
  /// </summary>
  public bool CanComplete(OrderState state, OrderModel model, int index) {
    if (DebugModes.Orders) {
      return true;
    }

    return state.started
        && state.picked
        && !state.completed
        && model.GetLogics(state)[index].IsCompleted(state.objectives[index]);
  }

#endregion

#region QUERIES

  OrderModel GetOrderModel(OrderState order) => GetOrderModel(order.model);

  OrderModel GetOrderModel(string model) => Serviceable.Settings.GetOrder(model);

  /// <summary>
  /// Returns false before loading finishes, whatever the list holds.
  /// </summary>
  public bool WasAnyOrderStarted() => Loaded && Orders.Any(o => o.started);

  public bool IsAnyOrderUnseen() => Orders.Any(o => o.started && !o.seen);

  /// <summary>
  /// The WasPicked filter keeps empty orders, which have no model name, away from the model lookup.
  /// </summary>
  public bool IsAnyOrderReadyToComplete() => Orders.Any(o => WasPicked(o) && CanComplete(o, GetOrderModel(o)));

  public bool IsAnyTimedOrderReadyToComplete()
      => Orders.Any(o => WasPicked(o) && CanBeFailed(o) && CanComplete(o, GetOrderModel(o)));

  bool CanBeFailed(OrderState state) => !state.completed && GetOrderModel(state).canBeFailed;

  public int CountCompletedOrders() => Orders.Count(o => o.completed);

  public int CountSuccessfullyCompletedOrders() => Orders.Count(o => o.completed && !o.isFailed);

#endregion

#region TRACKING

  public void SwitchOrderTracking(OrderState state, bool shouldTrack) {
    state.tracked = shouldTrack;
    orderTrackingSubject.OnNext(state);
  }

#endregion

#region PICKS

  public bool WasPicked(OrderState order) => order.picked;

  /// <summary>
  /// Picks are generated once and cached on the order state, so repeated calls return the same list
  /// and it is saved along with the order.
  /// </summary>
  public List<OrderPickState> GetPicksFor(OrderState order) {
    if (order.picks == null) {
      order.picks = CreatePicksFor(order);
    }

    return order.picks;
  }

  /// <summary>
  /// Fills an empty order with the chosen pick's model, setting the same fields CreateFullOrder
  /// sets. The order's id, start time and started flag are left unchanged, and the picks stay on
  /// the order so the analytics can list what was offered.
  /// </summary>
  public void OrderPicked(OrderState order, OrderPickState pick) {
    var model = GetOrderModel(pick.model);

    order.setIndex = pick.setIndex;
    order.picked = true;
    order.model = model.Name;
    order.objectives = CreateObjectives(model, pick.setIndex);
    order.anyObjectiveTimed = model.GetLogics(order).Any(o => o.Timed);
    order.tracked = Serviceable.ClientPrefsService.AutoTrackOrders.Value;
    order.timeLeft = model.timeToFail;

    SendPickedAnalytics(order);
    orderPickedSubject.OnNext(order);
  }

  void SendPickedAnalytics(OrderState order) {
    Serviceable.GameAnalyticsService.Orders
        .SendOrderPick(order.picks.Select(o => o.model).ToList(), order.model);
  }

  void SendRelicOrderStartedAnalytics(OrderState order) {
    Serviceable.GameAnalyticsService.Orders.SendRelicOrderStarted(order.model);
  }

  void SendRelicOrderCompletedAnalytics(OrderState order) {
    Serviceable.GameAnalyticsService.Orders.SendRelicOrderCompleted(order.model);
  }

  List<OrderPickState> CreatePicksFor(OrderState order) => generator.CreatePicksFor(order);

  /// <summary>
  /// The order being picked is one that already has picks but is not yet picked. The first match is
  /// returned, or null if there is none.
  /// </summary>
  public OrderState GetCurrentlyPickedOrder() => Orders.Find(o => o.picks != null && !o.picked);

#endregion

  public bool AreOrdersBlocked() => Serviceable.EffectsService.AreOrdersBlocked();

  bool IsAutoCompleteEnabled() => Serviceable.ClientPrefsService.AutoCompleteTimedOrders.Value;

  bool ShouldCreateDebugOrders()
      => Serviceable.IsDebugMode
          && Serviceable.Build.debugOrders != null
          && Serviceable.Build.debugOrders.Length != 0;

#region DEBUG ORDERS

  /// <summary>
  /// Every debug order uses its model's first tier, a start time of 10 and the set chosen by
  /// GetSetFromDebugDifficulty.
  /// </summary>
  void CreateDebugOrders() {
    Serviceable.StateService.Orders.currentOrders = Serviceable.Build.debugOrders
        .Select(o => CreateFullOrder(o.tiers.First().Name, o, 10f,
            GetSetFromDebugDifficulty(o)))
        .ToList();
  }

  /// <summary>
  /// Returns the first logics set whose difficulty shares a flag with the build's debug difficulty.
  /// A set flagged A|B matches a debug difficulty of B; if no set matches, set 0 is used.
  /// </summary>
  int GetSetFromDebugDifficulty(OrderModel o) {
    for (int i = 0; i < o.logicsSets.Length; i++) {
      if (HasFlag(o.logicsSets[i].difficulty, Serviceable.Build.debugOrdersDifficulty)) {
        return i;
      }
    }

    return 0;
  }

  /// <summary>
  /// True when any bit is shared, not only when all of flag's bits are set.
  /// </summary>
  bool HasFlag(OrderDifficulty state, OrderDifficulty flag) => (state & flag) != 0;

#endregion

#region ANALYTICS

  void OnGameResult() {
    SendNotCompletedAnalytics();
  }

  void SendNotCompletedAnalytics() {
    foreach (var order in Orders) {
      if (order.picked && !order.completed) {
        Serviceable.GameAnalyticsService.Orders.SendOrderNotCompleted(order.model, GetOrderModel(order).canBeFailed);
      }
    }
  }

  void SendCompletedAnalytics(OrderState order) {
    Serviceable.GameAnalyticsService.Orders.SendOrderCompleted(order.model, GetOrderModel(order).canBeFailed);
  }

  void SendFailedAnalytics(OrderState order) {
    Serviceable.GameAnalyticsService.Orders.SendOrderFailed(order.model);
  }

#endregion

#region TWITCH

  /// <summary>
  /// Expects an order to be mid-pick, because it reads the picks of GetCurrentlyPickedOrder
  /// directly. Picks whose model can be failed are marked failed.
  /// </summary>
  public void RemoveEtherealOptions() {
    foreach (var pick in GetCurrentlyPickedOrder().picks) {
      if (GetOrderModel(pick.model).canBeFailed) {
        pick.failed = true;
      }
    }
  }

  /// <summary>
  /// When no poll is active, every option can be picked.
  /// </summary>
  public bool CanPickOption(int index)
      => !Serviceable.TwitchPollService.IsPollSystemActive()
          || Serviceable.TwitchPollService.CanPick(GetCurrentlyPickedOrder(), index);

#endregion
}
}
