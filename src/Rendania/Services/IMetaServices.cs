/*
 * Aggregates the meta-level services, such as saves, perks, conditions, economy and goals, behind
 * one object, with the same lifecycle shape as IGameServices.
 */
using System;
using Cysharp.Threading.Tasks;

namespace Rendania.Services {
public interface IMetaServices {
  bool Loaded { get; }
  void CreateServices();
  UniTask Load();
  void Destroy();
  /// <summary>
  /// The callback here is named AddInitCallback, where IGameServices uses AddLoadingCallback; both
  /// take a plain Action alongside the awaitable Load.
  /// </summary>
  void AddInitCallback(Action onComplete);
  IMetaStateService MetaStateService { get; }
  IAnalyticsService AnalyticsService { get; }
  IGameSaveService GameSaveService { get; }
  IMetaPerksService MetaPerksService { get; }
  IMetaConditionsService MetaConditionsService { get; }
  IMetaEconomyService MetaEconomyService { get; }
  ITutorialService TutorialService { get; }
  IWorldStateService WorldStateService { get; }
  IGoalsService GoalsService { get; }
  ISavesSupportService SavesSupportService { get; }
  IStaticRecipesService StaticRecipesService { get; }
  IIdentityService IdentityService { get; }
  IDailyService DailyService { get; }
  IAchivsService AchivsService { get; }
  ICustomGamesService CustomGamesService { get; }
}
}
