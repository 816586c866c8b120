/*
 * Holds the single GameState of the running game and exposes its parts as pass-through properties.
 * Loading either awaits the saved state or builds a new one, marking in the meta state that a game
 * is in progress. A null result stops loading by throwing, after sending the player to the world
 * map. A new game is saved from the services-loading callback. The rest hands out ids and adds
 * each actor or building state to its list in the state, or removes it, which is what the save
 * then holds.
 */
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Characters.Carts;
using Rendania.Characters.Villagers;
using Rendania.Model.State;
using Rendania.WorldMap;

namespace Rendania.Services {
// The settlement's state: the stored game (Continue) or a new one started from the embark conditions that the
// meta state holds. It is what the game save stores; the other services keep their own parts in it.
public class StateService : GameService, IStateService {

  /// <summary>
  /// Each accessor reads the field on every call, so after loading or InjectState it returns a part
  /// of the current state; a reference kept elsewhere still points at the old part.
  /// </summary>
  public GameState State => state;
  public BuildingsState Buildings => state.buildings;
  public GameWorldState World => state.world;
  public ActorsState Actors => state.actors;
  public GameStats Stats => state.stats;
  public BuildingsEffectsState BuildingsEffects => state.buildingsEffects;
  public EffectsState Effects => state.effects;
  public GameHookedEffectsState HookedEffects => state.hookedEffects;
  public EngineState Engine => state.engine;
  public CameraState Camera => state.camera;
  public PrefsState Prefs => state.prefs;
  public GameplayState Gameplay => state.gameplay;
  public OrdersState Orders => state.orders;
  public GameObjectivesState GameObjectives => state.gameObjectives;
  public TradeState Trade => state.trade;
  public ContentState Content => state.content;
  /// <summary>
  /// The state's own conditions, apart from the meta state's GameConditions that a new game is
  /// created from.
  /// </summary>
  public ConditionsState Conditions => state.conditions;
  public ReputationRewardsState ReputationRewards => state.reputationRewards;
  public NewcomersState Newcomers => state.newcomers;
  public TrendsState Trends => state.trends;
  public EventsState Events => state.events;
  public HostilityState Hostility => state.hostility;
  public SeasonalEffectsState SeasonalEffects => state.seasonalEffects;
  public AltarChargesState Altar => state.altar;
  public BlightActivationState BlightActivation => state.blightActivation;
  public TwitchGameState Twitch => state.twitch;

  /// <summary>
  /// Null until OnLoading has set it; any accessor used before then throws NullReferenceException.
  /// </summary>
  private GameState state;

  protected override async UniTask OnLoading() {
    // Only a loaded game awaits the save service; a new state is built synchronously.
    state = Serviceable.WasLoaded
      ? await Serviceable.GameSaveService.LoadState()
      : CreateNewState();
    if (state == null) {
      // the unreadable save was deleted (the corruption popup): the settlement is gone, and the player goes on to the
      // world map, as Continue does with no settlement in progress; the game's loading stops here
      Serviceable.MetaStateService.Gameplay.hasActiveGame = false;
      // Forget starts loading the world map without awaiting it, before the exception below.
      Serviceable.Controller.LoadWorldMap().Forget();
      // The exception ends this load before StoreNewGame is queued, so nothing is saved for the
      // deleted game.
      throw new System.OperationCanceledException();
    }
    // Only a new game is stored here; a loaded game already has its save.
    if (!Serviceable.WasLoaded)
      AddServicesLoadingCallback(StoreNewGame);
  }

  // A new game is stored once it has started, with what its start set in the meta and world state (the game in
  // progress, the intro seen, the town's name, the tutorial's progress), as leaving the game stores them.
  private void StoreNewGame() {
    // The meta and world states are saved first; the game state's save is started without being
    // awaited.
    Serviceable.MetaStateService.SaveState();
    Serviceable.WorldStateService.SaveState();
    SaveState().Forget();
  }

  // The meta state learns that a game is in progress, with the rewards of this run (granted should its save become
  // incompatible) and the save version it is made with.
  private GameState CreateNewState() {
    var meta = Serviceable.MetaStateService;
    // The lines below dereference meta.GameConditions, so the fallback creator has to leave it
    // set.
    if (meta.GameConditions == null)
      new FallbackGameConditionsCreator().CreateConditions();

    // Kept in the meta state, which StoreNewGame saves once loading has finished.
    meta.Gameplay.hasActiveGame = true;
    meta.SavesSupport.gameSupportCode = Serviceable.Settings.savesSupportConfig.currentGameCode;
    // ToList makes a separate list, so later changes to the conditions' list don't alter the
    // stored run rewards.
    meta.SavesSupport.currentRunRewards = meta.GameConditions.rewards.ToList();

    // engine and conditions are nested initializers without new: they set members on objects that
    // GameState must already create, or this throws. Game time starts now, at normal speed, and
    // the embark field is copied from the conditions.
    return new GameState {
      engine = { startTime = Serviceable.TimeService.Time, timeScale = 1f },
      conditions = { worldMapField = meta.GameConditions.worldField }
    };
  }

  /// <summary>
  /// Replaces the state without going through loading. The accessors follow at once, but values
  /// other services copied while loading, such as the reputation properties, keep their old
  /// contents.
  /// </summary>
  public void InjectState(GameState state) => this.state = state;

  public UniTask SaveState() => Serviceable.GameSaveService.SaveState(state);

  public void ForceSaveState() => Serviceable.GameSaveService.ForceSaveState(state);

  /// <summary>
  /// Pre-increment: e.g. a lastId of 41 hands out 42 and stores 42. The counter lives in the saved
  /// engine state, so ids keep rising across loads.
  /// </summary>
  public int GetUniqueId() => ++state.engine.lastId;

  /// <summary>
  /// Overloads are chosen at compile time by the argument's declared type, so the call site's type
  /// decides which list a state joins.
  /// </summary>
  public void Register(VillagerState state) => Actors.villagers.Add(state);
  public void Register(BuilderState state) => Actors.builders.Add(state);
  public void Register(ClerkState state) => Actors.clerks.Add(state);
  public void Register(FarmerState state) => Actors.farmers.Add(state);
  public void Register(FireKeeperState state) => Actors.fireKeepers.Add(state);
  public void Register(GathererState state) => Actors.gatherers.Add(state);
  public void Register(ForagerState state) => Actors.foragers.Add(state);
  public void Register(MinerState state) => Actors.miners.Add(state);
  public void Register(WorkshopWorkerState state) => Actors.workshopWorkers.Add(state);
  public void Register(CollectorWorkerState state) => Actors.collectorWorkers.Add(state);
  public void Register(ScoutState state) => Actors.scouts.Add(state);
  public void Register(BlightFighterState state) => Actors.blightFighters.Add(state);
  public void Register(GeologistState state) => Actors.geologists.Add(state);
  public void Register(RainCatcherWorkerState state) => Actors.rainCatcherWorkers.Add(state);

  /// <summary>
  /// Carts have their own two lists in the actors' part, apart from the workers.
  /// </summary>
  public void Register(CartState state) => Actors.carts.Add(state);
  public void Register(ProductionStorageCartState state) => Actors.storageCarts.Add(state);

  /// <summary>
  /// Building states go to the buildings part, one list per kind, each matched by one overload.
  /// </summary>
  public void Register(HouseState house) => Buildings.houses.Add(house);
  public void Register(FarmState farm) => Buildings.farms.Add(farm);
  public void Register(FarmfieldState field) => Buildings.farmfields.Add(field);
  public void Register(WorkshopState workshop) => Buildings.workshops.Add(workshop);
  public void Register(MineState mine) => Buildings.mines.Add(mine);
  /// <summary>
  /// These are saved road states, separate from the grid of Road objects kept by RoadsService.
  /// </summary>
  public void Register(RoadState road) => Buildings.roads.Add(road);
  public void Register(StorageState storage) => Buildings.storages.Add(storage);
  public void Register(HearthState hearth) => Buildings.hearths.Add(hearth);
  public void Register(GathererHutState gathererHut) => Buildings.gathererHuts.Add(gathererHut);
  public void Register(CampState camp) => Buildings.camps.Add(camp);
  public void Register(DecorationState decoration) => Buildings.decorations.Add(decoration);
  public void Register(InstitutionState institution) => Buildings.institutions.Add(institution);
  public void Register(RelicState relic) => Buildings.relics.Add(relic);
  public void Register(TradingPostState tradingPost) => Buildings.tradingPosts.Add(tradingPost);
  public void Register(CollectorState collector) => Buildings.collectors.Add(collector);
  public void Register(AltarState altar) => Buildings.altars.Add(altar);
  public void Register(BlightPostState post) => Buildings.blightPosts.Add(post);
  public void Register(HydrantState hydrant) => Buildings.hydrants.Add(hydrant);
  public void Register(ExtractorState extractor) => Buildings.extractors.Add(extractor);
  public void Register(RainCatcherState rainCatcher) => Buildings.rainCatchers.Add(rainCatcher);

  /// <summary>
  /// Unregister picks its list the same way as Register, so a state passed under a different
  /// declared type is looked up in another list.
  /// </summary>
  public void Unregister(VillagerState state) => Actors.villagers.Remove(state);
  public void Unregister(BuilderState state) => Actors.builders.Remove(state);
  public void Unregister(ClerkState state) => Actors.clerks.Remove(state);
  public void Unregister(FarmerState state) => Actors.farmers.Remove(state);
  public void Unregister(FireKeeperState state) => Actors.fireKeepers.Remove(state);
  public void Unregister(GathererState state) => Actors.gatherers.Remove(state);
  public void Unregister(ForagerState state) => Actors.foragers.Remove(state);
  public void Unregister(MinerState state) => Actors.miners.Remove(state);
  public void Unregister(WorkshopWorkerState state) => Actors.workshopWorkers.Remove(state);
  public void Unregister(CollectorWorkerState state) => Actors.collectorWorkers.Remove(state);
  public void Unregister(ScoutState scout) => Actors.scouts.Remove(scout);
  public void Unregister(BlightFighterState state) => Actors.blightFighters.Remove(state);
  public void Unregister(GeologistState state) => Actors.geologists.Remove(state);
  public void Unregister(RainCatcherWorkerState state) => Actors.rainCatcherWorkers.Remove(state);

  public void Unregister(CartState state) => Actors.carts.Remove(state);
  public void Unregister(ProductionStorageCartState state) => Actors.storageCarts.Remove(state);

  public void Unregister(HouseState house) => Buildings.houses.Remove(house);
  public void Unregister(FarmState farm) => Buildings.farms.Remove(farm);
  public void Unregister(FarmfieldState field) => Buildings.farmfields.Remove(field);
  public void Unregister(WorkshopState workshop) => Buildings.workshops.Remove(workshop);
  public void Unregister(MineState mine) => Buildings.mines.Remove(mine);
  public void Unregister(RoadState road) => Buildings.roads.Remove(road);
  public void Unregister(StorageState storage) => Buildings.storages.Remove(storage);
  public void Unregister(HearthState hearth) => Buildings.hearths.Remove(hearth);
  public void Unregister(GathererHutState gathererHut) => Buildings.gathererHuts.Remove(gathererHut);
  public void Unregister(CampState camp) => Buildings.camps.Remove(camp);
  public void Unregister(DecorationState decoration) => Buildings.decorations.Remove(decoration);
  public void Unregister(InstitutionState institution) => Buildings.institutions.Remove(institution);
  public void Unregister(RelicState relic) => Buildings.relics.Remove(relic);
  public void Unregister(TradingPostState tradingPost) => Buildings.tradingPosts.Remove(tradingPost);
  public void Unregister(CollectorState collector) => Buildings.collectors.Remove(collector);
  public void Unregister(AltarState altar) => Buildings.altars.Remove(altar);
  public void Unregister(BlightPostState post) => Buildings.blightPosts.Remove(post);
  public void Unregister(HydrantState hydrant) => Buildings.hydrants.Remove(hydrant);
  public void Unregister(ExtractorState extractor) => Buildings.extractors.Remove(extractor);
  public void Unregister(RainCatcherState rainCatcher) => Buildings.rainCatchers.Remove(rainCatcher);

}
}
