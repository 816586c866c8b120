/*
 * Acts as a shared hub of reactive channels, so game systems and views can exchange state and
 * events without holding references to each other. Values with a current state, such as the active
 * terrain or the picked race, are ReactiveProperty instances; these keep their last value and hand
 * it to each new subscriber. One-off events are Subject instances, which keep nothing, so a
 * subscriber sees only what is pushed after it subscribes. Each getter returns the Subject or
 * ReactiveProperty itself rather than an IObservable, so any holder of the interface can both push
 * into and subscribe to any channel.
 */
using System;
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.Controller.Buildings;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Model.Effects.Events;
using Rendania.Model.Orders;
using Rendania.Model.State;
using Rendania.MapObjects;
using Rendania.View.Popups.Recipes;
using UniRx;
using UnityEngine;

namespace Rendania.Services {
public interface IGameBlackboardService : IService {
  /// <summary>
  /// Assigning the instance it already holds sends no notification, because ReactiveProperty
  /// compares the new value against the one it holds.
  /// </summary>
  ReactiveProperty<IHookedEffectsPreviewProvider> HookedEffectsPreviewProvider { get; }

  ReactiveProperty<Terrain> ActiveTerrain { get; }

  /// <summary>
  /// A subscriber added after a race was picked still receives the current race at once on
  /// Subscribe.
  /// </summary>
  ReactiveProperty<RaceModel> PickedRace { get; }

  ReactiveProperty<Material> BlightMaterial { get; }
  /// <summary>
  /// GoodAdded and GoodRemoved reach only subscribers present at the moment of the push, so earlier
  /// stock changes cannot be rebuilt from these channels alone.
  /// </summary>
  Subject<Good> GoodAdded { get; }
  Subject<Good> GoodRemoved { get; }
  /// <summary>
  /// The panel channels carry a System.Type rather than an instance, so a subscriber matches on the
  /// class, for example by comparing against typeof(House).
  /// </summary>
  Subject<Type> BuildingPanelOpened { get; }
  Subject<Type> BuildingPanelClosed { get; }
  Subject<RaceModel> RacePanelOpened { get; }
  Subject<ProfessionModel> WorkerAssigned { get; }
  Subject<ProfessionModel> WorkerUnassigned { get; }

  /// <summary>Triggered whenever building is picked to be placed, rotated or moved</summary>
  Subject<Building> BuildingPlacingStarted { get; }

  /// <summary>Triggered whenever building is placed succesfully in whatever capacity</summary>
  Subject<Building> BuildingPlaced { get; }

  Subject<Building> BuildingPlacingCanceled { get; }

  /// <summary>Triggered whenever building is finished which means built properly or move confirmed</summary>
  Subject<Building> BuildingFinished { get; }

  /// <summary>Triggered Whenever build finished building is removed</summary>
  Subject<Building> FinishedBuildingRemoved { get; }

  Subject<Building> UnfinishedBuildingRemoved { get; }

  /// <summary>Triggered whenever FINISHED building is picked to be moved</summary>
  Subject<Building> BuildingMoveStarted { get; }

  /// <summary>Triggered whenever FINISHED building is moved properly</summary>
  Subject<Building> BuildingMoveFinished { get; }

  /// <summary>Triggered whenever FINISHED building is NOT moved</summary>
  Subject<Building> BuildingMoveCanceled { get; }
  /// <summary>
  /// The three Copy channels carry the same Building payload as the three move channels above and
  /// are declared as separate properties.
  /// </summary>
  Subject<Building> BuildingMoveStartedCopy { get; }
  Subject<Building> BuildingMoveFinishedCopy { get; }
  Subject<Building> BuildingMoveCanceledCopy { get; }
  /// <summary>
  /// BuildingsUpgraded carries a BuildingModel rather than a placed Building, unlike most building
  /// channels here.
  /// </summary>
  Subject<BuildingModel> BuildingsUpgraded { get; }
  Subject<BlightCyst> OnBlightCystSpawned { get; }
  Subject<BlightCyst> OnBlightCystRemoved { get; }
  Subject<BlightCyst> OnBlightCystBurned { get; }
  Subject<Workshop> OnWaterUsed { get; }
  Subject<Road> RoadFinished { get; }
  Subject<Road> RoadRemoved { get; }

  Subject<Decoration> DecorationFinished { get; }
  Subject<Decoration> DecorationRemoved { get; }

  Subject<House> HouseFinished { get; }
  Subject<House> HouseRemoved { get; }

  Subject<Hearth> HearthRemoved { get; }
  Subject<Hearth> OnHearthCorrupted { get; }

  Subject<Storage> StorageFinished { get; }

  Subject<TradingPost> TradingPostFinished { get; }
  Subject<TradingPost> TradingPostRemoved { get; }

  Subject<Altar> AltarFinished { get; }
  Subject<Altar> AltarRemoved { get; }


  /// <summary>
  /// Construction requests carry a BuildingModel, the same type that IGameContentService keeps in
  /// its Buildings list.
  /// </summary>
  Subject<BuildingModel> BuildingConstructionRequested { get; }

  Subject<BuildingCategoryModel> BuildingsCategoryRequested { get; }
  Subject<BuildingCategoryModel> BuildingsCategoryShown { get; }
  Subject<BuildingCategoryModel> BuildingsCategoryHidden { get; }

  Subject<RaceModel> PopulationPanelRequested { get; }

  /// <summary>
  /// The bool-typed popup requests carry a flag instead of Unit; the interface does not name it, so
  /// its meaning rests on what sender and subscriber agree.
  /// </summary>
  Subject<bool> OrdersPopupRequested { get; }

  /// <summary>
  /// OrderPickPopupRequested carries the OrderState, but OrderPickPopupClosed sends only Unit, so a
  /// close event does not say which order was open.
  /// </summary>
  Subject<OrderState> OrderPickPopupRequested { get; }
  Subject<Unit> OrderPickPopupClosed { get; }

  Subject<Unit> TrendsPopupRequested { get; }

  Subject<Unit> ResolvePopupRequested { get; }

  Subject<TraderAssaultRequest> TraderAssaultPopupRequested { get; }

  Subject<TraderAssaultResult> TraderAssaultResultPopupRequested { get; }

  Subject<RecipesPopupRequest> RecipesPopupRequested { get; }

  Subject<Unit> RecipesPopupCloseRequested { get; }

  Subject<Unit> RecipesPopupClosed { get; }

  Subject<bool> TradeRoutesPopupRequested { get; }

  Subject<Unit> TradeRoutesPopupClosed { get; }

  Subject<bool> ConsumptionPopupRequested { get; }

  Subject<Unit> WildcardPopupRequested { get; }

  Subject<Unit> OrdersPopupOpened { get; }
  Subject<Unit> OrdersPopupClosed { get; }

  Subject<Unit> OnRewardsPopupRequested { get; }

  Subject<Unit> OnGameMenuRequested { get; }

  /// <summary>
  /// The List is passed by reference to every subscriber, so if one subscriber changes it, later
  /// subscribers of the same push see the change.
  /// </summary>
  Subject<List<NewcomersGroup>> OnNewcomersPopupRequested { get; }

  Subject<Hearth> OnHearthIgnited { get; }
  Subject<Hearth> OnHearthDiedDown { get; }

  Subject<Hearth> OnHubLeveledUp { get; }
  Subject<Hearth> OnHubLeveledDown { get; }

  Subject<string> OnGoodDiscovered { get; }
  Subject<GoodCategoryModel> GoodsCategoryRequested { get; }

  #region effects

  /// <summary>
  /// Effect request channels are Subjects and buffer nothing, so a request pushed before any
  /// subscriber exists is dropped.
  /// </summary>
  Subject<ExplosionRequest> OnExplosionRequested { get; }
  Subject<DeathMissileRequest> OnDeathMissileRequested { get; }
  Subject<BuildingDestructionRequest> OnBuildingDestructionRequested { get; }
  Subject<RoadsFloodEffectModel> OnRoadsFloodRequested { get; }
  Subject<RewardsPack> OnRewardsPackGranted { get; }

  // blockers
  Subject<bool> OnTraderBlocked { get; }
  /// <summary>
  /// Blocker flags are Subject&lt;bool&gt;, not ReactiveProperty&lt;bool&gt;, so the blocked state
  /// is not kept: a subscriber added after a true was pushed does not learn of it until the next
  /// push.
  /// </summary>
  Subject<bool> OnRoutesBlocked { get; }
  Subject<bool> OnOrdersBlocked { get; }
  Subject<bool> OnLeavingBlocked { get; }
  Subject<bool> OnReputationFromResolveBlocked { get; }
  Subject<bool> OnFavoringBlocked { get; }
  Subject<bool> OnConsumptionControlBlocked { get; }

  // monitor indicator
  Subject<MonitorIndicatorLocation> OnMonitorIndicatorRequested { get; }

  #endregion

  /// <summary>
  /// The request and release payloads differ: OnBuildingAreaRequested takes an AreaRequest while
  /// OnBuildingAreaReleased takes the Building, and the hearth pair carries only Unit.
  /// </summary>
  Subject<AreaRequest> OnBuildingAreaRequested { get; }
  Subject<Building> OnBuildingAreaReleased { get; }
  Subject<Unit> OnHearthAreaRequested { get; }
  Subject<Unit> OnHearthAreaReleased { get; }
  Subject<GathererHut> OnGathererAreaRequested { get; }
  Subject<GathererHut> OnGathererAreaReleased { get; }

  // Race and props
  Subject<RaceModel> OnRacePanelShowRequested { get; }
  Subject<RaceModel> OnRacePanelHideRequested { get; }
  Subject<Building> OnBuildingPanelShown { get; }
  Subject<Building> OnBuildingPanelClosed { get; }

  // Cornerstones
  Subject<Unit> OnCornerstonesPopupShown { get; }

  // Orders and relics
  Subject<OrderState> OnRelicOrderStarted { get; }
  Subject<OrderState> OnRelicOrderCompleted { get; }
  Subject<Relic> OnRelicResolved { get; }

  Subject<Relic> OnRelicInvestigationStarted { get; }
  Subject<Relic> OnRelicInvestigationStopped { get; }

  // Resources
  Subject<NaturalResource> OnResourceHighlightRequested { get; }
  Subject<NaturalResource> OnResourceHighlightReleased { get; }

  // Network
  Subject<Workshop> WorkshopNetworkRequested { get; }
  Subject<Workshop> WorkshopNetworkReleased { get; }

  // Altar
  Subject<Good> OnGoodSacraficed { get; }

  // Grass
  Subject<Vector2Int> OnGrassGrowRequested { get; }
  Subject<Unit> OnCropsWitherRequested { get; }

  // Canvas panels
  Subject<object> OnPointerLocked { get; }
  /// <summary>
  /// OnPointerLocked and OnPointerReleased carry a plain object, the same shape as the owner
  /// argument of IInputService.LockInput and ReleaseInput.
  /// </summary>
  Subject<object> OnPointerReleased { get; }

  // VFX
  Subject<Vector3> OnLightningVFXRequested { get; }
  
  // Camera
  Subject<Transform> OnCameraRotated { get; }
}
}
