/*
 * Shared reactive channels between the game's views and services, so a sender and its receivers
 * only need this object and not each other. Each channel is a get-only property created with the
 * service, so a subscription taken at any time stays on the same instance. The first four are
 * ReactiveProperty values, which keep their latest value and hand it to each new subscriber. All
 * the rest are Subjects, which pass an event only to those already subscribed when OnNext is
 * called, and keep nothing afterwards.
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
// The settlement's message board: the requests and events that views and services of the game pass to each other.
public class GameBlackboardService : GameService, IGameBlackboardService {
  /// <summary>
  /// Starts as null, and a new subscriber receives that null at once, so handlers must accept it.
  /// Setting the provider already held publishes nothing, since ReactiveProperty only notifies on a
  /// changed value.
  /// </summary>
  public ReactiveProperty<IHookedEffectsPreviewProvider> HookedEffectsPreviewProvider { get; } = new();

  public ReactiveProperty<Terrain> ActiveTerrain { get; } = new();

  /// <summary>
  /// Like the other properties here, a late subscriber still learns the current race, because the
  /// stored value is replayed on Subscribe.
  /// </summary>
  public ReactiveProperty<RaceModel> PickedRace { get; } = new();

  public ReactiveProperty<Material> BlightMaterial { get; } = new();
  /// <summary>
  /// Added and removed goods are separate streams, so a listener keeping a running count has to
  /// subscribe to both.
  /// </summary>
  public Subject<Good> GoodAdded { get; } = new();
  public Subject<Good> GoodRemoved { get; } = new();
  /// <summary>
  /// Keyed by a System.Type, not an instance, so subscribers learn which kind of panel opened
  /// without a reference to it. OnBuildingPanelShown below carries the Building itself.
  /// </summary>
  public Subject<Type> BuildingPanelOpened { get; } = new();
  public Subject<Type> BuildingPanelClosed { get; } = new();
  public Subject<RaceModel> RacePanelOpened { get; } = new();
  public Subject<ProfessionModel> WorkerAssigned { get; } = new();
  public Subject<ProfessionModel> WorkerUnassigned { get; } = new();

  /// <summary>Triggered whenever building is picked to be placed, rotated or moved</summary>
  public Subject<Building> BuildingPlacingStarted { get; } = new();

  /// <summary>Triggered whenever building is placed succesfully in whatever capacity</summary>
  public Subject<Building> BuildingPlaced { get; } = new();

  public Subject<Building> BuildingPlacingCanceled { get; } = new();

  /// <summary>Triggered whenever building is finished which means built properly or move confirmed</summary>
  public Subject<Building> BuildingFinished { get; } = new();

  /// <summary>Triggered Whenever build finished building is removed</summary>
  public Subject<Building> FinishedBuildingRemoved { get; } = new();

  /// <summary>
  /// A removal of a building that was not finished goes here rather than to
  /// FinishedBuildingRemoved, so a listener that needs every removal subscribes to both.
  /// </summary>
  public Subject<Building> UnfinishedBuildingRemoved { get; } = new();

  /// <summary>Triggered whenever FINISHED building is picked to be moved</summary>
  public Subject<Building> BuildingMoveStarted { get; } = new();

  /// <summary>Triggered whenever FINISHED building is moved properly</summary>
  public Subject<Building> BuildingMoveFinished { get; } = new();

  /// <summary>Triggered whenever FINISHED building is NOT moved</summary>
  public Subject<Building> BuildingMoveCanceled { get; } = new();
  /// <summary>
  /// BuildingMoveStartedCopy, BuildingMoveFinishedCopy and BuildingMoveCanceledCopy are Subjects of
  /// their own with the same payload as the three above. Nothing in this class forwards between
  /// them, so a sender must call OnNext on each stream it wants heard.
  /// </summary>
  public Subject<Building> BuildingMoveStartedCopy { get; } = new();
  public Subject<Building> BuildingMoveFinishedCopy { get; } = new();
  public Subject<Building> BuildingMoveCanceledCopy { get; } = new();
  /// <summary>
  /// The payload is a BuildingModel, not a placed Building, so subscribers get the model and not a
  /// map instance.
  /// </summary>
  public Subject<BuildingModel> BuildingsUpgraded { get; } = new();
  public Subject<BlightCyst> OnBlightCystSpawned { get; } = new();
  public Subject<BlightCyst> OnBlightCystRemoved { get; } = new();
  public Subject<BlightCyst> OnBlightCystBurned { get; } = new();
  public Subject<Workshop> OnWaterUsed { get; } = new();
  public Subject<Road> RoadFinished { get; } = new();
  public Subject<Road> RoadRemoved { get; } = new();

  public Subject<Decoration> DecorationFinished { get; } = new();
  public Subject<Decoration> DecorationRemoved { get; } = new();

  public Subject<House> HouseFinished { get; } = new();
  public Subject<House> HouseRemoved { get; } = new();

  public Subject<Hearth> HearthRemoved { get; } = new();
  public Subject<Hearth> OnHearthCorrupted { get; } = new();

  public Subject<Storage> StorageFinished { get; } = new();

  public Subject<TradingPost> TradingPostFinished { get; } = new();
  public Subject<TradingPost> TradingPostRemoved { get; } = new();

  public Subject<Altar> AltarFinished { get; } = new();
  public Subject<Altar> AltarRemoved { get; } = new();

  public Subject<BuildingModel> BuildingConstructionRequested { get; } = new();

  public Subject<BuildingCategoryModel> BuildingsCategoryRequested { get; } = new();
  public Subject<BuildingCategoryModel> BuildingsCategoryShown { get; } = new();
  public Subject<BuildingCategoryModel> BuildingsCategoryHidden { get; } = new();

  public Subject<RaceModel> PopulationPanelRequested { get; } = new();

  /// <summary>
  /// The bool is handed to subscribers unchanged. Unlike the Unit requests further down, this
  /// request carries one flag with it.
  /// </summary>
  public Subject<bool> OrdersPopupRequested { get; } = new();

  public Subject<OrderState> OrderPickPopupRequested { get; } = new();
  /// <summary>
  /// A Unit subject is a bare signal: subscribers only learn that the event happened, with no data
  /// attached.
  /// </summary>
  public Subject<Unit> OrderPickPopupClosed { get; } = new();

  public Subject<Unit> TrendsPopupRequested { get; } = new();

  public Subject<Unit> ResolvePopupRequested { get; } = new();

  public Subject<TraderAssaultRequest> TraderAssaultPopupRequested { get; } = new();

  public Subject<TraderAssaultResult> TraderAssaultResultPopupRequested { get; } = new();

  public Subject<RecipesPopupRequest> RecipesPopupRequested { get; } = new();

  public Subject<Unit> RecipesPopupCloseRequested { get; } = new();

  public Subject<Unit> RecipesPopupClosed { get; } = new();

  public Subject<bool> TradeRoutesPopupRequested { get; } = new();

  public Subject<Unit> TradeRoutesPopupClosed { get; } = new();

  public Subject<bool> ConsumptionPopupRequested { get; } = new();

  public Subject<Unit> WildcardPopupRequested { get; } = new();

  public Subject<Unit> OrdersPopupOpened { get; } = new();
  public Subject<Unit> OrdersPopupClosed { get; } = new();

  public Subject<Unit> OnRewardsPopupRequested { get; } = new();

  public Subject<Unit> OnGameMenuRequested { get; } = new();

  /// <summary>
  /// Subscribers receive the sender's list itself. A handler that changes it changes what every
  /// later subscriber of the same event sees.
  /// </summary>
  public Subject<List<NewcomersGroup>> OnNewcomersPopupRequested { get; } = new();

  public Subject<Hearth> OnHearthIgnited { get; } = new();
  public Subject<Hearth> OnHearthDiedDown { get; } = new();

  public Subject<Hearth> OnHubLeveledUp { get; } = new();
  public Subject<Hearth> OnHubLeveledDown { get; } = new();

  /// <summary>
  /// Carries a plain string, while GoodAdded and GoodRemoved carry a Good, so handlers here get no
  /// amount.
  /// </summary>
  public Subject<string> OnGoodDiscovered { get; } = new();
  public Subject<GoodCategoryModel> GoodsCategoryRequested { get; } = new();

  #region effects

  public Subject<ExplosionRequest> OnExplosionRequested { get; } = new();
  public Subject<DeathMissileRequest> OnDeathMissileRequested { get; } = new();
  public Subject<BuildingDestructionRequest> OnBuildingDestructionRequested { get; } = new();
  public Subject<RoadsFloodEffectModel> OnRoadsFloodRequested { get; } = new();
  public Subject<RewardsPack> OnRewardsPackGranted { get; } = new();

  // blockers
  public Subject<bool> OnTraderBlocked { get; } = new();
  /// <summary>
  /// Like OnTraderBlocked above, each blocker is a Subject rather than a ReactiveProperty, so it
  /// keeps no state. A subscriber joining after a bool was sent never sees that bool and must learn
  /// the current state elsewhere.
  /// </summary>
  public Subject<bool> OnRoutesBlocked { get; } = new();
  public Subject<bool> OnOrdersBlocked { get; } = new();
  public Subject<bool> OnLeavingBlocked { get; } = new();
  public Subject<bool> OnReputationFromResolveBlocked { get; } = new();
  public Subject<bool> OnFavoringBlocked { get; } = new();
  public Subject<bool> OnConsumptionControlBlocked { get; } = new();

  // monitor indicator
  public Subject<MonitorIndicatorLocation> OnMonitorIndicatorRequested { get; } = new();

  #endregion

  /// <summary>
  /// Request and release take different payloads: the request carries an AreaRequest, while the
  /// release carries only the Building.
  /// </summary>
  public Subject<AreaRequest> OnBuildingAreaRequested { get; } = new();
  public Subject<Building> OnBuildingAreaReleased { get; } = new();
  /// <summary>
  /// The hearth area pair uses Unit, so neither event names a particular hearth.
  /// </summary>
  public Subject<Unit> OnHearthAreaRequested { get; } = new();
  public Subject<Unit> OnHearthAreaReleased { get; } = new();
  public Subject<GathererHut> OnGathererAreaRequested { get; } = new();
  public Subject<GathererHut> OnGathererAreaReleased { get; } = new();

  // Race and props
  public Subject<RaceModel> OnRacePanelShowRequested { get; } = new();
  public Subject<RaceModel> OnRacePanelHideRequested { get; } = new();
  public Subject<Building> OnBuildingPanelShown { get; } = new();
  public Subject<Building> OnBuildingPanelClosed { get; } = new();

  // Cornerstones
  public Subject<Unit> OnCornerstonesPopupShown { get; } = new();

  // Orders and relics
  public Subject<OrderState> OnRelicOrderStarted { get; } = new();
  public Subject<OrderState> OnRelicOrderCompleted { get; } = new();
  public Subject<Relic> OnRelicResolved { get; } = new();

  public Subject<Relic> OnRelicInvestigationStarted { get; } = new();
  public Subject<Relic> OnRelicInvestigationStopped { get; } = new();

  // Resources
  public Subject<NaturalResource> OnResourceHighlightRequested { get; } = new();
  public Subject<NaturalResource> OnResourceHighlightReleased { get; } = new();

  // Network
  public Subject<Workshop> WorkshopNetworkRequested { get; } = new();
  public Subject<Workshop> WorkshopNetworkReleased { get; } = new();

  // Altar
  public Subject<Good> OnGoodSacraficed { get; } = new();

  // Grass
  public Subject<Vector2Int> OnGrassGrowRequested { get; } = new();
  public Subject<Unit> OnCropsWitherRequested { get; } = new();

  // Canvas panels
  public Subject<object> OnPointerLocked { get; } = new();
  /// <summary>
  /// Takes the same object type as OnPointerLocked, so a receiver can pair each release with the
  /// lock sent for the same object.
  /// </summary>
  public Subject<object> OnPointerReleased { get; } = new();

  // VFX
  public Subject<Vector3> OnLightningVFXRequested { get; } = new();

  // Camera
  public Subject<Transform> OnCameraRotated { get; } = new();
}
}
