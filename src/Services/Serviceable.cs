namespace Rendania.Services
{
  public abstract class Serviceable
  {

    protected static Rendania.Controller.IController Controller => Rendania.Controller.MainController.Instance;
    protected static IServices Services => Controller.AppServices;
    protected static Rendania.Model.Settings Settings => GetSettings();
    protected static Rendania.Model.Prefabs Prefabs => Controller.Prefabs;
    protected static Rendania.Sound.ISoundsManager SoundsManager => Controller.SoundsManager;
    protected static Rendania.Model.Sound.SoundReferences Sounds => Controller.Sounds;
    protected static InputConfig.DefaultActions InputConfig => InputService.Config.Default;
    protected static Rendania.Model.Configs.BuildData Build => Controller.Build;
    
    protected static Rendania.Controller.IMetaController MetaController => Rendania.Controller.MetaController.Instance;
    protected static IMetaServices MetaServices => MetaController.MetaServices;
    
    protected static Rendania.Controller.IWorldController WorldController => Rendania.Controller.WorldController.Instance;
    protected static Rendania.Services.World.IWorldServices WorldServices => WorldController.WorldServices;
    
    protected static Rendania.Controller.IGameController GameController => Rendania.Controller.GameController.Instance;
    protected static IGameServices GameServices => GameController.GameServices;
    protected static Rendania.WorldMap.BiomeModel Biome => BiomeService.CurrentBiome;

    protected static IRXService RXService => Services.RXService;
    protected static ITimeService TimeService => Services.TimeService;
    protected static IPopupsService PopupsService => Services.PopupsService;
    protected static IPrefabsService PrefabsService => Services.PrefabsService;
    protected static IPrefsService PrefsService => Services.PrefsService;
    protected static IClientPrefsService ClientPrefsService => Services.ClientPrefsService;
    protected static IRichTextService RichTextService => Services.RichTextService;
    protected static IBackableService BackableService => Services.BackableService;
    protected static ITextsService TextsService => Services.TextsService;
    protected static IInputService InputService => Services.InputService;
    protected static IBlackboardService BlackboardService => Services.BlackboardService;
    protected static IImageService ImageService => Services.ImageService;
    protected static ITooltipsService TooltipsService => Services.TooltipsService;
    protected static IProfilesService ProfilesService => Services.ProfilesService;
    protected static ISavesIOService SavesIOService => Services.SavesIOService;
    protected static IPlatformService PlatformService => Services.PlatformService;
    
    protected static Rendania.Services.Twitch.ITwitchService TwitchService => Services.TwitchService;
    protected static Rendania.Services.Twitch.ITwitchPrefsService TwitchPrefsService => Services.TwitchPrefsService;
    protected static Rendania.Services.Twitch.ITwitchChattersService TwitchChattersService => Services.TwitchChattersService;
    protected static Rendania.Services.Twitch.ITwitchChatService TwitchChatService => Services.TwitchChatService;
    protected static Rendania.Services.Twitch.ITwitchPollService TwitchPollService => Services.TwitchPollService;

    protected static IMetaStateService MetaStateService => MetaServices.MetaStateService;
    protected static IMetaPerksService MetaPerksService => MetaServices.MetaPerksService;
    protected static IAnalyticsService AnalyticsService => MetaServices.AnalyticsService;
    protected static IGameSaveService GameSaveService => MetaServices.GameSaveService;
    protected static IMetaConditionsService MetaConditionsService => MetaServices.MetaConditionsService;
    protected static IMetaEconomyService MetaEconomyService => MetaServices.MetaEconomyService;
    protected static ITutorialService TutorialService => MetaServices.TutorialService;
    protected static IWorldStateService WorldStateService => MetaServices.WorldStateService;
    protected static IGoalsService GoalsService => MetaServices.GoalsService;
    protected static IIdentityService IdentityService => MetaServices.IdentityService;
    protected static IDailyService DailyService => MetaServices.DailyService;
    protected static ISavesSupportService SavesSupportService => MetaServices.SavesSupportService;
    protected static IStaticRecipesService StaticRecipesService => MetaServices.StaticRecipesService;

    protected static Rendania.Services.World.IWorldMapService WorldMapService => WorldServices.WorldMapService;
    protected static Rendania.Services.World.IWorldBlackboardService WorldBlackboardService => WorldServices.WorldBlackboardService;
    protected static Rendania.Services.World.IWorldCalendarService WorldCalendarService => WorldServices.WorldCalendarService;
    protected static Rendania.Services.World.IWorldTimeService WorldTimeService => WorldServices.WorldTimeService;
    protected static Rendania.Services.World.IWorldPathfindingService WorldPathfindingService => WorldServices.WorldPathfindingService;

    protected static IMapService MapService => GameServices.MapService;
    protected static IVillagersService VillagersService => GameServices.VillagersService;
    protected static IItemsPoolService ItemsPoolService => GameServices.ItemsPoolService;
    protected static IBuildingsService BuildingsService => GameServices.BuildingsService;
    protected static IBuildingsFinderService BuildingsFinderService => GameServices.BuildingsFinderService;
    protected static IRoadsService RoadsService => GameServices.RoadsService;
    protected static IGameInputService GameInputService => GameServices.GameInputService;
    protected static IStorageService StorageService => GameServices.StorageService;
    protected static INewsService NewsService => GameServices.NewsService;
    protected static IGoodsService GoodsService => GameServices.GoodsService;
    protected static IStateService StateService => GameServices.StateService;
    protected static IStatsService StatsService => GameServices.StatsService;
    protected static IGameTimeService GameTimeService => GameServices.GameTimeService;
    protected static ICalendarService CalendarService => GameServices.CalendarService;
    protected static IResolveService ResolveService => GameServices.ResolveService;
    protected static IMapGenerationService MapGenerationService => GameServices.MapGenerationService;
    protected static IOrdersService OrdersService => GameServices.OrdersService;
    protected static IEffectsService EffectsService => GameServices.EffectsService;
    protected static IResourcesService ResourcesService => GameServices.ResourcesService;
    protected static IDepositsService DepositsService => GameServices.DepositsService;
    protected static ISpringsService SpringsService => GameServices.SpringsService;
    protected static IGladesService GladesService => GameServices.GladesService;
    protected static IModeService ModeService => GameServices.ModeService;
    protected static IConstructionService ConstructionService => GameServices.ConstructionService;
    protected static IPerksService PerksService => GameServices.PerksService;
    protected static IProgressScoreService ProgressScoreService => GameServices.ProgressScoreService;
    protected static ITradeService TradeService => GameServices.TradeService;
    protected static IGameBlackboardService GameBlackboardService => GameServices.GameBlackboardService;
    protected static IGameContentService GameContentService => GameServices.GameContentService;
    protected static IReputationService ReputationService => GameServices.ReputationService;
    protected static IStorageLimitsService StorageLimitsService => GameServices.StorageLimitsService;
    protected static IProductionService ProductionService => GameServices.ProductionService;
    protected static IRecipesService RecipesService => GameServices.RecipesService;
    protected static IWorkplacesService WorkplacesService => GameServices.WorkplacesService;
    protected static IReputationRewardsService ReputationRewardsService => GameServices.ReputationRewardsService;
    protected static IGameAnalyticsService GameAnalyticsService => GameServices.GameAnalyticsService;
    protected static ITimeScaleService TimeScaleService => GameServices.TimeScaleService;
    protected static IBiomeService BiomeService => GameServices.BiomeService;
    protected static INewcomersService NewcomersService => GameServices.NewcomersService;
    protected static IHostilityService HostilityService => GameServices.HostilityService;
    protected static INeedsService NeedsService => GameServices.NeedsService;
    protected static IFitnessService FitnessService => GameServices.FitnessService;
    protected static ISeasonEffectsService SeasonEffectsService => GameServices.SeasonEffectsService;
    protected static IRacesService RacesService => GameServices.RacesService;
    protected static IWorkshopsService WorkshopsService => GameServices.WorkshopsService;
    protected static ICornerstonesService CornerstonesService => GameServices.CornerstonesService;
    protected static IAltarService AltarService => GameServices.AltarService;
    protected static ITradeRoutesService TradeRoutesService => GameServices.TradeRoutesService;
    protected static IBlightService BlightService => GameServices.BlightService;
    protected static ICartsService CartsService => GameServices.CartsService;
    protected static IConditionsService ConditionsService => GameServices.ConditionsService;
    protected static IRainpunkService RainpunkService => GameServices.RainpunkService;
    protected static Rendania.Services.Twitch.ITwitchChatGameService TwitchChatGameService => GameServices.TwitchChatGameService;
    protected static IHearthService HearthService => GameServices.HearthService;

    protected static float GameTime => IsGameActive ? GameTimeService.Time : 0;
    protected static bool IsGameActive => Rendania.Controller.GameController.IsGameActive;

    protected static bool WasNotLoaded => !GameController.WasLoaded;
    protected static bool WasLoaded => GameController.WasLoaded;

    protected static bool IsDebugMode => Controller.Build.InternalDebug;


    protected T Instantiate<T>(T prefab) where T : UnityEngine.Object => UnityEngine.Object.Instantiate(prefab);


    public string GetText(string key, params object[] args)
    {
      try { 
        return string.Format(GetText(key), args);
      } catch (System.FormatException)
      {
        Log.Warning($"Can't format {key} and it's {args.Length} args");
        return key;
      }
    }

    public string TryFormat(string format, object arg0, object arg1, object arg2)
    {
      try { 
        return string.Format(format, arg0, arg1, arg2);
      } catch (System.FormatException)
      {
        Log.Warning($"Can't format {format} and it's 3 args");
        return format;
      }
    }
    
    public string TryFormat(string format, object arg0, object arg1)
    {
      try { 
        return string.Format(format, arg0, arg1);
      } catch (System.FormatException)
      {
        Log.Warning($"Can't format {format} and it's 2 args");
        return format;
      }
    }

    public string TryFormat(string format, object arg0)
    {
      try { 
        return string.Format(format, arg0);
      } catch (System.FormatException)
      {
        Log.Warning($"Can't format {format} and it's 1 args");
        return format;
      }
    }

    public string GetText(string key, object arg0, object arg1, object arg2)
    {
      try { 
        return string.Format(GetText(key), arg0, arg1, arg2);
      } catch (System.FormatException)
      {
        Log.Warning($"Can't format {key} and it's 3 args");
        return key;
      }
    }

    public string GetText(string key, object arg0, object arg1)
    {
      try
      {
        return string.Format(GetText(key), arg0, arg1);
      }
      catch (System.FormatException)
      {
        Log.Warning($"Can't format {key} and it's 2 args");
        return key;
      }
    }

    public string GetText(string key, object arg0)
    {
      try { 
        return string.Format(GetText(key), arg0);
      } catch (System.FormatException)
      {
        Log.Warning($"Can't format {key} and it's 1 args");
        return key;
      }
    }
    
    public string GetText(string key)
    {
      return TextsGatekeeper.GetText(key);
    }
    
    public string GetTextByFlag(string key, bool useDefault, object arg0, object arg1, object arg2)
    {
      try { 
        return string.Format(GetTextByFlag(key, useDefault), arg0, arg1, arg2);
      } catch (System.FormatException)
      {
        Log.Warning($"Can't format {key} and it's 3 args");
        return key;
      }
    }

    public string GetTextByFlag(string key, bool useDefault, object arg0, object arg1)
    {
      try
      {
        return string.Format(GetTextByFlag(key, useDefault), arg0, arg1);
      }
      catch (System.FormatException)
      {
        Log.Warning($"Can't format {key} and it's 2 args");
        return key;
      }
    }

    public string GetTextByFlag(string key, bool useDefault, object arg0)
    {
      try { 
        return string.Format(GetTextByFlag(key, useDefault), arg0);
      } catch (System.FormatException)
      {
        Log.Warning($"Can't format {key} and it's 1 args");
        return key;
      }
    }
    
    public string GetTextByFlag(string key, bool useDefault)
    {
      return TextsGatekeeper.GetTextByFlag(key, useDefault);
    }

    static Rendania.Model.Settings GetSettings()
    {
      return Controller.Settings;
    }
    
  }
}
