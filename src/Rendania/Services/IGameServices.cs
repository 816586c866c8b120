/*
 * Aggregates the game-level services behind one object, so callers reach the map, villagers,
 * hostility and the rest through its getters instead of locating each service themselves.
 * Lifecycle members sit alongside the getters: creating the services, an awaitable Load, Destroy,
 * a Loaded flag and a loading callback.
 */
using System;
using Cysharp.Threading.Tasks;
using Rendania.Services.Twitch;
using UnityEngine;

namespace Rendania.Services {
public interface IGameServices {
  bool Loaded { get; }
  void CreateServices();
  /// <summary>
  /// Load returns a UniTask so callers can await completion, while AddLoadingCallback takes a plain
  /// Action for code that registers a callback instead of awaiting.
  /// </summary>
  UniTask Load();
  void Destroy();
  void AddLoadingCallback(Action onComplete);

  IMapService MapService { get; }
  IVillagersService VillagersService { get; }
  IItemsPoolService ItemsPoolService { get; }
  IBuildingsService BuildingsService { get; }
  IBuildingsFinderService BuildingsFinderService { get; }
  IRoadsService RoadsService { get; }
  IGameInputService GameInputService { get; }
  IStorageService StorageService { get; }
  INewsService NewsService { get; }
  IGoodsService GoodsService { get; }
  IStateService StateService { get; }
  IStatsService StatsService { get; }
  IModeService ModeService { get; }
  IEffectsService EffectsService { get; }
  IGameTimeService GameTimeService { get; }
  ICalendarService CalendarService { get; }
  IMapGenerationService MapGenerationService { get; }
  IResolveService ResolveService { get; }
  /// <summary>
  /// GameService is typed as IGameService itself, the base that IGameContentService, IGladesService
  /// and the other game services here extend, so only the base members are reachable through it
  /// without a cast.
  /// </summary>
  IGameService GameService { get; }
  IOrdersService OrdersService { get; }
  IResourcesService ResourcesService { get; }
  IDepositsService DepositsService { get; }
  ISpringsService SpringsService { get; }
  IGladesService GladesService { get; }
  IConstructionService ConstructionService { get; }
  /// <summary>
  /// HUDService and GameBlackboardService are typed as interfaces extending IService, not
  /// IGameService, unlike most getters here.
  /// </summary>
  IHUDService HUDService { get; }
  IPerksService PerksService { get; }
  IProgressScoreService ProgressScoreService { get; }
  ITradeService TradeService { get; }
  IGameBlackboardService GameBlackboardService { get; }
  IMonitorsService MonitorsService { get; }
  IGameContentService GameContentService { get; }
  IGameAnalyticsService GameAnalyticsService { get; }
  IReputationService ReputationService { get; }
  IBiomeService BiomeService { get; }
  IStorageLimitsService StorageLimitsService { get; }
  ITradeRoutesService TradeRoutesService { get; }
  IFireService FireService { get; }
  IReputationRewardsService ReputationRewardsService { get; }
  IGameGoalsService GameGoalsService { get; }
  ISeasonEffectsService SeasonEffectsService { get; }
  IProductionService ProductionService { get; }
  IRecipesService RecipesService { get; }
  IWorkplacesService WorkplacesService { get; }
  IPoolService PoolService { get; }
  INewcomersService NewcomersService { get; }
  IOreService OreService { get; }
  INeedsService NeedsService { get; }
  ITrendsService TrendsService { get; }
  ITimeScaleService TimeScaleService { get; }
  IHostilityService HostilityService { get; }
  IFitnessService FitnessService { get; }
  IDecorationsService DecorationsService { get; }
  IInstitutionsService InstitutionsService { get; }
  IRacesService RacesService { get; }
  IWorkshopsService WorkshopsService { get; }
  ICornerstonesService CornerstonesService { get; }
  IAltarService AltarService { get; }
  IHousingService HousingService { get; }
  IBlightService BlightService { get; }
  ICartsService CartsService { get; }
  IRelicsService RelicsService { get; }
  IConditionsService ConditionsService { get; }
  IRainpunkService RainpunkService { get; }
  /// <summary>
  /// TwitchChatGameService's type lives in the Rendania.Services.Twitch namespace, which is why
  /// this file imports it.
  /// </summary>
  ITwitchChatGameService TwitchChatGameService { get; }
  IHearthService HearthService { get; }
}
}
