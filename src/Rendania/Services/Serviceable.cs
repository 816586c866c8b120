/*
 * Gives subclasses static shortcuts to the application, meta, world and game services, plus
 * helpers that look up localized text and format it without throwing. Every shortcut is an
 * expression-bodied property that walks the chain again on each read. For example, TwitchService
 * goes through MainController.Instance, then its AppServices, then that container's TwitchService.
 * Nothing is cached, so a value always reflects what the controller instances expose at that
 * moment. The text helpers route every lookup through TextsGatekeeper. When string.Format throws
 * FormatException, they log a warning and return the key or the raw format string instead of
 * failing.
 */
namespace Rendania.Services
{
  /// <summary>
  /// Abstract and without abstract members, it exists to be inherited for these members. The static
  /// shortcuts are protected internal, so the whole assembly can use them as well as subclasses.
  /// </summary>
  public abstract class Serviceable
  {

    /// <summary>
    /// The root of the application and config shortcuts below. Each read goes through
    /// MainController.Instance.
    /// </summary>
    protected internal static Rendania.Controller.IController Controller => Rendania.Controller.MainController.Instance;
    protected internal static IServices Services => Controller.AppServices;
    /// <summary>
    /// Routed through GetSettings rather than read inline, but it still ends in Controller.Settings
    /// on every access.
    /// </summary>
    protected internal static Rendania.Model.Settings Settings => GetSettings();
    protected internal static Rendania.Model.Prefabs Prefabs => Controller.Prefabs;
    protected internal static Rendania.Sound.ISoundsManager SoundsManager => Controller.SoundsManager;
    protected internal static Rendania.Model.Sound.SoundReferences Sounds => Controller.Sounds;
    /// <summary>
    /// Goes through the InputService shortcut below and therefore through the application
    /// container. It needs that container to be created before it is read.
    /// </summary>
    protected internal static InputConfig.DefaultActions InputConfig => InputService.Config.Default;
    protected internal static Rendania.Model.Configs.BuildData Build => Controller.Build;
    
    /// <summary>
    /// The meta, world and game groups each start from their own controller's static Instance. So
    /// each group is only as available as its controller, independent of the application group.
    /// </summary>
    protected internal static Rendania.Controller.IMetaController MetaController => Rendania.Controller.MetaController.Instance;
    protected internal static IMetaServices MetaServices => MetaController.MetaServices;
    
    protected internal static Rendania.Controller.IWorldController WorldController => Rendania.Controller.WorldController.Instance;
    protected internal static Rendania.Services.World.IWorldServices WorldServices => WorldController.WorldServices;
    
    protected internal static Rendania.Controller.IGameController GameController => Rendania.Controller.GameController.Instance;
    protected internal static IGameServices GameServices => GameController.GameServices;
    /// <summary>
    /// Although it looks like a plain value, it is read through BiomeService, a game-scoped
    /// service. It therefore depends on GameController.Instance and its GameServices.
    /// </summary>
    protected internal static Rendania.WorldMap.BiomeModel Biome => BiomeService.CurrentBiome;

    /// <summary>
    /// The application-level group. Each property forwards to the same-named property of the
    /// container behind Controller.AppServices.
    /// </summary>
    protected internal static IRXService RXService => Services.RXService;
    protected internal static ITimeService TimeService => Services.TimeService;
    protected internal static IPopupsService PopupsService => Services.PopupsService;
    protected internal static IPrefabsService PrefabsService => Services.PrefabsService;
    protected internal static IPrefsService PrefsService => Services.PrefsService;
    protected internal static IClientPrefsService ClientPrefsService => Services.ClientPrefsService;
    protected internal static IRichTextService RichTextService => Services.RichTextService;
    protected internal static IBackableService BackableService => Services.BackableService;
    protected internal static ITextsService TextsService => Services.TextsService;
    protected internal static IInputService InputService => Services.InputService;
    protected internal static IBlackboardService BlackboardService => Services.BlackboardService;
    protected internal static IImageService ImageService => Services.ImageService;
    protected internal static ITooltipsService TooltipsService => Services.TooltipsService;
    protected internal static IProfilesService ProfilesService => Services.ProfilesService;
    protected internal static ISavesIOService SavesIOService => Services.SavesIOService;
    protected internal static IPlatformService PlatformService => Services.PlatformService;
    
    /// <summary>
    /// The Twitch services are application-level as well. Only the game-scoped chat service,
    /// further down, comes from GameServices.
    /// </summary>
    protected internal static Rendania.Services.Twitch.ITwitchService TwitchService => Services.TwitchService;
    protected internal static Rendania.Services.Twitch.ITwitchPrefsService TwitchPrefsService => Services.TwitchPrefsService;
    protected internal static Rendania.Services.Twitch.ITwitchChattersService TwitchChattersService => Services.TwitchChattersService;
    protected internal static Rendania.Services.Twitch.ITwitchChatService TwitchChatService => Services.TwitchChatService;
    protected internal static Rendania.Services.Twitch.ITwitchPollService TwitchPollService => Services.TwitchPollService;

    /// <summary>
    /// The meta group. Each property forwards to MetaController.Instance's MetaServices.
    /// </summary>
    protected internal static IMetaStateService MetaStateService => MetaServices.MetaStateService;
    protected internal static IMetaPerksService MetaPerksService => MetaServices.MetaPerksService;
    protected internal static IAnalyticsService AnalyticsService => MetaServices.AnalyticsService;
    protected internal static IGameSaveService GameSaveService => MetaServices.GameSaveService;
    protected internal static IMetaConditionsService MetaConditionsService => MetaServices.MetaConditionsService;
    protected internal static IMetaEconomyService MetaEconomyService => MetaServices.MetaEconomyService;
    protected internal static ITutorialService TutorialService => MetaServices.TutorialService;
    protected internal static IWorldStateService WorldStateService => MetaServices.WorldStateService;
    protected internal static IGoalsService GoalsService => MetaServices.GoalsService;
    protected internal static IIdentityService IdentityService => MetaServices.IdentityService;
    protected internal static IDailyService DailyService => MetaServices.DailyService;
    protected internal static ISavesSupportService SavesSupportService => MetaServices.SavesSupportService;
    protected internal static IStaticRecipesService StaticRecipesService => MetaServices.StaticRecipesService;

    /// <summary>
    /// The world group, forwarded from WorldController.Instance's WorldServices. The world
    /// container creates more services than are exposed here.
    /// </summary>
    protected internal static Rendania.Services.World.IWorldMapService WorldMapService => WorldServices.WorldMapService;
    protected internal static Rendania.Services.World.IWorldBlackboardService WorldBlackboardService => WorldServices.WorldBlackboardService;
    protected internal static Rendania.Services.World.IWorldCalendarService WorldCalendarService => WorldServices.WorldCalendarService;
    protected internal static Rendania.Services.World.IWorldTimeService WorldTimeService => WorldServices.WorldTimeService;
    protected internal static Rendania.Services.World.IWorldPathfindingService WorldPathfindingService => WorldServices.WorldPathfindingService;

    /// <summary>
    /// The game group, forwarded from GameController.Instance's GameServices. These shortcuts hold
    /// no guard of their own for when no game is running. GameTime below is the one member that
    /// checks IsGameActive first.
    /// </summary>
    protected internal static IMapService MapService => GameServices.MapService;
    protected internal static IVillagersService VillagersService => GameServices.VillagersService;
    protected internal static IItemsPoolService ItemsPoolService => GameServices.ItemsPoolService;
    protected internal static IBuildingsService BuildingsService => GameServices.BuildingsService;
    protected internal static IBuildingsFinderService BuildingsFinderService => GameServices.BuildingsFinderService;
    protected internal static IRoadsService RoadsService => GameServices.RoadsService;
    protected internal static IGameInputService GameInputService => GameServices.GameInputService;
    protected internal static IStorageService StorageService => GameServices.StorageService;
    protected internal static INewsService NewsService => GameServices.NewsService;
    protected internal static IGoodsService GoodsService => GameServices.GoodsService;
    protected internal static IStateService StateService => GameServices.StateService;
    protected internal static IStatsService StatsService => GameServices.StatsService;
    protected internal static IGameTimeService GameTimeService => GameServices.GameTimeService;
    protected internal static ICalendarService CalendarService => GameServices.CalendarService;
    protected internal static IResolveService ResolveService => GameServices.ResolveService;
    protected internal static IMapGenerationService MapGenerationService => GameServices.MapGenerationService;
    protected internal static IOrdersService OrdersService => GameServices.OrdersService;
    protected internal static IEffectsService EffectsService => GameServices.EffectsService;
    protected internal static IResourcesService ResourcesService => GameServices.ResourcesService;
    protected internal static IDepositsService DepositsService => GameServices.DepositsService;
    protected internal static ISpringsService SpringsService => GameServices.SpringsService;
    protected internal static IGladesService GladesService => GameServices.GladesService;
    protected internal static IModeService ModeService => GameServices.ModeService;
    protected internal static IConstructionService ConstructionService => GameServices.ConstructionService;
    protected internal static IPerksService PerksService => GameServices.PerksService;
    protected internal static IProgressScoreService ProgressScoreService => GameServices.ProgressScoreService;
    protected internal static ITradeService TradeService => GameServices.TradeService;
    protected internal static IGameBlackboardService GameBlackboardService => GameServices.GameBlackboardService;
    protected internal static IGameContentService GameContentService => GameServices.GameContentService;
    protected internal static IReputationService ReputationService => GameServices.ReputationService;
    protected internal static IStorageLimitsService StorageLimitsService => GameServices.StorageLimitsService;
    protected internal static IProductionService ProductionService => GameServices.ProductionService;
    protected internal static IRecipesService RecipesService => GameServices.RecipesService;
    protected internal static IWorkplacesService WorkplacesService => GameServices.WorkplacesService;
    protected internal static IReputationRewardsService ReputationRewardsService => GameServices.ReputationRewardsService;
    protected internal static IGameAnalyticsService GameAnalyticsService => GameServices.GameAnalyticsService;
    protected internal static ITimeScaleService TimeScaleService => GameServices.TimeScaleService;
    protected internal static IBiomeService BiomeService => GameServices.BiomeService;
    protected internal static INewcomersService NewcomersService => GameServices.NewcomersService;
    protected internal static IHostilityService HostilityService => GameServices.HostilityService;
    protected internal static INeedsService NeedsService => GameServices.NeedsService;
    protected internal static IFitnessService FitnessService => GameServices.FitnessService;
    protected internal static ISeasonEffectsService SeasonEffectsService => GameServices.SeasonEffectsService;
    protected internal static IRacesService RacesService => GameServices.RacesService;
    protected internal static IWorkshopsService WorkshopsService => GameServices.WorkshopsService;
    protected internal static ICornerstonesService CornerstonesService => GameServices.CornerstonesService;
    protected internal static IAltarService AltarService => GameServices.AltarService;
    protected internal static ITradeRoutesService TradeRoutesService => GameServices.TradeRoutesService;
    protected internal static IBlightService BlightService => GameServices.BlightService;
    protected internal static ICartsService CartsService => GameServices.CartsService;
    protected internal static IConditionsService ConditionsService => GameServices.ConditionsService;
    protected internal static IRainpunkService RainpunkService => GameServices.RainpunkService;
    protected internal static Rendania.Services.Twitch.ITwitchChatGameService TwitchChatGameService => GameServices.TwitchChatGameService;
    protected internal static IHearthService HearthService => GameServices.HearthService;

    /// <summary>
    /// Checks IsGameActive before touching GameTimeService, so outside a game it yields 0 and never
    /// reads the game services. For example, if the game is active and GameTimeService.Time is
    /// 12.5, the result is 12.5; otherwise it is 0.
    /// </summary>
    protected internal static float GameTime => IsGameActive ? GameTimeService.Time : 0;
    /// <summary>
    /// Read from GameController's static member rather than from an instance, so it can be
    /// evaluated without going through GameController.Instance.
    /// </summary>
    protected internal static bool IsGameActive => Rendania.Controller.GameController.IsGameActive;

    /// <summary>
    /// Both flags read GameController.WasLoaded and are exact opposites of each other.
    /// </summary>
    protected internal static bool WasNotLoaded => !GameController.WasLoaded;
    protected internal static bool WasLoaded => GameController.WasLoaded;

    /// <summary>
    /// Taken from the build data's InternalDebug flag through the main controller on each read.
    /// </summary>
    protected internal static bool IsDebugMode => Controller.Build.InternalDebug;


    /// <summary>
    /// An instance method, unlike the static shortcuts, so only code running inside a Serviceable
    /// object can call it. It returns the copy that Unity's Object.Instantiate creates from the
    /// prefab.
    /// </summary>
    protected T Instantiate<T>(T prefab) where T : UnityEngine.Object => UnityEngine.Object.Instantiate(prefab);


    /// <summary>
    /// Looks the key up and then formats the text with the arguments. For example, if the key's
    /// text is "Gold: {0}" and args is {5}, the result is "Gold: 5". If the text holds "{1}" but
    /// only one argument is given, string.Format throws FormatException; the method then logs the
    /// argument count and returns the key itself, not the looked-up text. With one to three
    /// separate arguments, C# overload resolution picks the fixed-arity overloads below instead of
    /// this params form.
    /// </summary>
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

    /// <summary>
    /// On failure it returns the format string unchanged, placeholders included, rather than a key.
    /// For example, TryFormat("{0} of {1}", 3, 10, x) gives "3 of 10", because string.Format
    /// ignores unused arguments. TryFormat("{3}", a, b, c) throws inside and returns "{3}".
    /// </summary>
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
    
    /// <summary>
    /// The two-argument form of the same fallback. "{0}/{1}" with 4 and 8 gives "4/8", while "{2}"
    /// returns "{2}" unchanged.
    /// </summary>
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

    /// <summary>
    /// The one-argument form. Any placeholder index above 0 triggers the fallback, and the format
    /// string comes back as it was given.
    /// </summary>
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

    /// <summary>
    /// Same contract as the params form: look up, format, and on FormatException log and return the
    /// key. The fixed parameters avoid allocating an argument array for the common small cases.
    /// </summary>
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
    
    /// <summary>
    /// Every GetText overload ends here, so all lookups go through TextsGatekeeper. The overloads
    /// that format add only the string.Format step and the fallback on top of it.
    /// </summary>
    public string GetText(string key)
    {
      return TextsGatekeeper.GetText(key);
    }
    
    /// <summary>
    /// Same shape as GetText, but the lookup passes useDefault on to TextsGatekeeper.GetTextByFlag.
    /// On a format error it still falls back to the key, whichever text the flag selected.
    /// </summary>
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
    
    /// <summary>
    /// The one place the flagged lookups reach TextsGatekeeper. The formatting overloads above wrap
    /// only this call.
    /// </summary>
    public string GetTextByFlag(string key, bool useDefault)
    {
      return TextsGatekeeper.GetTextByFlag(key, useDefault);
    }

    /// <summary>
    /// Backs the Settings shortcut. It reads the main controller's Settings each time, so a
    /// settings object that changes on the controller is picked up on the next access.
    /// </summary>
    static Rendania.Model.Settings GetSettings()
    {
      return Controller.Settings;
    }
    
  }
}
