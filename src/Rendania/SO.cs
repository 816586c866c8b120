/*
 * Base class for Odin-serialized ScriptableObject assets. It gives them text lookup and formatting
 * that logs a warning and falls back to the raw key or format string instead of throwing on a bad
 * format. It also offers static shortcuts into the controller and service hierarchy, logging that
 * passes the asset as context, and small name and amount comparison helpers. The service getters
 * resolve through the controllers' Instance properties on every access and store nothing. They
 * only work while the matching controller exists; GameTime and GetPercentageSign check for a
 * missing game or controller first.
 */
using System;
using System.Globalization;
using Rendania.Controller;
using Rendania.Services;
using Sirenix.OdinInspector;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Rendania {
    public class SO : SerializedScriptableObject {
        public const string TextToDo = "-- TEXT MISSING --";
        protected const int inspectorSpace = 20;
        /// <summary>
        /// Holds Unity's object name after the first read of Name. Because the check is
        /// IsNullOrEmpty, an asset with an empty name re-reads it on every call. Once a non-empty
        /// name is stored, later changes to the object's name are not seen.
        /// </summary>
        private string cachedName;

        /// <summary>
        /// Goes through GetPercentageSign, so it yields "%" when no main controller exists.
        /// </summary>
        protected string Perc => GetPercentageSign();

        public string Name {
            get {
                if (string.IsNullOrEmpty(cachedName)) {
                    cachedName = name;
                }

                return cachedName;
            }
        }


        /// <summary>
        /// Looks up the localized text for key and then formats it with args. On a FormatException
        /// it logs and returns the key itself, not the looked-up text. For example, text "Gain {0}
        /// and {1}" with one arg throws, so the caller gets the key back.
        /// </summary>
        public string GetText(string key, params object[] args) {
            try {
                return string.Format(GetText(key), args);
            } catch (FormatException) {
                Log.Warning($"Can't format {key} and it's {args.Length} args");
                return key;
            }
        }

        /// <summary>
        /// Under C# overload resolution, calls with one to three arguments bind to these
        /// fixed-arity overloads rather than the params version. The fallback is the same: a
        /// warning, then the key.
        /// </summary>
        public string GetText(string key, object arg0, object arg1, object arg2) {
            try {
                return string.Format(GetText(key), arg0, arg1, arg2);
            } catch (FormatException) {
                Log.Warning($"Can't format {key} and it's 3 args");
                return key;
            }
        }

        public string GetText(string key, object arg0, object arg1) {
            try {
                return string.Format(GetText(key), arg0, arg1);
            } catch (FormatException) {
                Log.Warning($"Can't format {key} and it's 2 args");
                return key;
            }
        }

        public string GetText(string key, object arg0) {
            try {
                return string.Format(GetText(key), arg0);
            } catch (FormatException) {
                Log.Warning($"Can't format {key} and it's 1 args");
                return key;
            }
        }

        /// <summary>
        /// Every GetText overload fetches its text through this call, so text resolution is decided
        /// entirely by TextsGatekeeper.
        /// </summary>
        public string GetText(string key) {
            return TextsGatekeeper.GetText(key);
        }

        /// <summary>
        /// Unlike GetText, the format string is used as given with no text lookup. On failure the
        /// unformatted format string is returned.
        /// </summary>
        public string TryFormat(string format, object arg0, object arg1, object arg2) {
            try {
                return string.Format(format, arg0, arg1, arg2);
            } catch (FormatException) {
                Log.Warning($"Can't format {format} and it's 3 args");
                return format;
            }
        }

        public string TryFormat(string format, object arg0, object arg1) {
            try {
                return string.Format(format, arg0, arg1);
            } catch (FormatException) {
                Log.Warning($"Can't format {format} and it's 2 args");
                return format;
            }
        }

        public string TryFormat(string format, object arg0) {
            try {
                return string.Format(format, arg0);
            } catch (FormatException) {
                Log.Warning($"Can't format {format} and it's 1 args");
                return format;
            }
        }

        /// <summary>
        /// A string[] converts to object[], so each element becomes its own format argument. For
        /// example, "{0}-{1}" with ["a","b"] gives "a-b".
        /// </summary>
        public string TryFormat(string format, string[] args) {
            try {
                return string.Format(format, args);
            } catch (FormatException) {
                Log.Warning($"Can't format {format} and it's 1 args");
                return format;
            }
        }

        protected void Rename(string newName) {
        }

        protected void MoveTo(string newPath) {
        }

        public SO DuplicateAsset() {
            return null;
        }

        protected void DeleteSO() {
        }

        public void SetAsDirty() {
        }

        protected string GetAssetPath() {
            return "";
        }

        #region GETTERS

        /// <summary>
        /// These getters are expression-bodied and evaluated on every access. They always reflect
        /// the current MainController.Instance and do nothing to guard against it being null.
        /// </summary>
        protected static IController Controller => MainController.Instance;
        protected static IServices Services => Controller.AppServices;

        /// <summary>
        /// The type is fully qualified because inside this class the property name MetaController
        /// would otherwise refer to the property itself.
        /// </summary>
        protected static IMetaController MetaController => Rendania.Controller.MetaController.Instance;
        protected static IMetaServices MetaServices => MetaController.MetaServices;

        protected static IGameController GameController => Rendania.Controller.GameController.Instance;
        protected static IGameServices GameServices => GameController.GameServices;

        /// <summary>
        /// These are instance properties, but like the static ones they go through Controller on
        /// each read.
        /// </summary>
        protected Rendania.Model.Settings Settings => Controller.Settings;
        protected Rendania.Model.Prefabs Prefabs => Controller.Prefabs;
        protected Rendania.Sound.ISoundsManager SoundsManager => Controller.SoundsManager;
        protected Rendania.Model.Sound.SoundReferences Sounds => Controller.Sounds;
        /// <summary>
        /// Resolves through InputService, then Services, then Controller, so all three must be
        /// available.
        /// </summary>
        protected InputConfig.DefaultActions InputConfig => InputService.Config.Default;
        protected bool IsDebugMode => Controller.Build.InternalDebug;

        /**
         * Global services
         */
        protected static IRXService RXService => Services.RXService;
        /// <summary>
        /// Global services come from Controller.AppServices.
        /// </summary>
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

        /**
         * Meta services
         */
        protected static IMetaStateService MetaStateService => MetaServices.MetaStateService;
        /// <summary>
        /// Meta services are reached through MetaController.Instance and its MetaServices.
        /// </summary>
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

        /**
         * Gameplay services
         */
        protected static IRelicsService RelicsService => GameServices.RelicsService;
        /// <summary>
        /// Gameplay services are reached through GameController.Instance. They are usable only
        /// while that controller and its GameServices exist.
        /// </summary>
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
        protected static IStatsService StatsService => GameServices.StatsService;
        protected static IEffectsService EffectsService => GameServices.EffectsService;
        protected static IResolveService ResolveService => GameServices.ResolveService;
        protected static IOrdersService OrdersService => GameServices.OrdersService;
        protected static IDepositsService DepositsService => GameServices.DepositsService;
        protected static IResourcesService ResourcesService => GameServices.ResourcesService;
        protected static IPerksService PerksService => GameServices.PerksService;
        protected static IStateService StateService => GameServices.StateService;
        protected static IGameTimeService GameTimeService => GameServices.GameTimeService;
        protected static IGameContentService GameContentService => GameServices.GameContentService;
        protected static IReputationService ReputationService => GameServices.ReputationService;
        protected static IGameBlackboardService GameBlackboardService => GameServices.GameBlackboardService;
        protected static IConstructionService ConstructionService => GameServices.ConstructionService;
        protected static IBiomeService BiomeService => GameServices.BiomeService;
        protected static IWorkplacesService WorkplacesService => GameServices.WorkplacesService;
        protected static IRecipesService RecipesService => GameServices.RecipesService;
        protected static IGladesService GladesService => GameServices.GladesService;
        protected static INeedsService NeedsService => GameServices.NeedsService;
        protected static IHostilityService HostilityService => GameServices.HostilityService;
        protected static IFitnessService FitnessService => GameServices.FitnessService;
        protected static IReputationRewardsService ReputationRewardsService => GameServices.ReputationRewardsService;
        protected static IRacesService RacesService => GameServices.RacesService;
        protected static IAltarService AltarService => GameServices.AltarService;
        protected static ICalendarService CalendarService => GameServices.CalendarService;
        protected static ITradeService TradeService => GameServices.TradeService;
        protected static ICartsService CartsService => GameServices.CartsService;
        protected static ICornerstonesService CornerstonesService => GameServices.CornerstonesService;
        protected static IConditionsService ConditionsService => GameServices.ConditionsService;
        protected static IBlightService BlightService => GameServices.BlightService;
        /// <summary>
        /// Returns 0 when no game is active, so GameTimeService is never touched outside a running
        /// game.
        /// </summary>
        protected float GameTime => !IsGameActive ? 0 : GameTimeService.Time;

        /// <summary>
        /// Reads a static flag on the GameController type rather than going through an instance.
        /// </summary>
        protected bool IsGameActive => Rendania.Controller.GameController.IsGameActive;

        #endregion

        #region LOG

        /// <summary>
        /// Each logging helper passes this asset as the log context.
        /// </summary>
        protected void LogInfo(object obj) {
            Log.Info(obj, this);
        }

        protected void LogWarning(object obj) {
            Log.Warning(obj, this);
        }

        protected void LogError(object obj) {
            Log.Error(obj, this);
        }

        protected void LogException(Exception exc) {
            Log.Exception(exc, this);
        }

        #endregion


        /// <summary>
        /// Falls back to a literal "%" when MainController.Instance is null. Otherwise the texts
        /// service decides the sign.
        /// </summary>
        public string GetPercentageSign() {
            if (Controller == null) {
                return "%";
            }

            return TextsService.GetPercentageSign();
        }

        /// <summary>
        /// Compares using the invariant culture, ignoring case and symbols such as spaces and
        /// hyphens. For example, "Iron Ore" and "iron-ore" compare equal.
        /// </summary>
        public bool CompereNames(string s1, string s2) {
            return string.Compare(s1, s2, CultureInfo.InvariantCulture, CompareOptions.IgnoreCase | CompareOptions.IgnoreSymbols) == 0;
        }

        /// <summary>
        /// Bit flags that combine into comparisons. LessThen | Equals means "at most", LessThen |
        /// MoreThen means "not equal", and None never matches.
        /// </summary>
        [Flags]
        protected enum AmountOperator {
            None = 0,
            LessThen = 1,
            Equals = 2,
            MoreThen = 4,
        }

        /// <summary>
        /// Tests each flag set in op and returns true as soon as one of its conditions holds. For
        /// example, amount 5 against 5 with LessThen | Equals matches through the Equals branch,
        /// while amount 6 matches nothing and returns false.
        /// </summary>
        protected bool AmountMatch(int amount, int toCheckAgainst, AmountOperator op) {
            if (HasFlag(op, AmountOperator.LessThen) && amount < toCheckAgainst) {
                return true;
            }

            if (HasFlag(op, AmountOperator.Equals) && amount == toCheckAgainst) {
                return true;
            }

            if (HasFlag(op, AmountOperator.MoreThen) && amount > toCheckAgainst) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when any bit of toCheck is set in value. With the single-bit members passed by
        /// AmountMatch, this is a plain membership test.
        /// </summary>
        private bool HasFlag(AmountOperator value, AmountOperator toCheck) {
            return (value & toCheck) != 0;
        }

        /// <summary>
        /// The ContextMenu attribute adds this entry to the asset's inspector context menu.
        /// Choosing it only calls SetAsDirty.
        /// </summary>
        [ContextMenu("Force Re-Serialization")]
        private void ForceReserialize() {
            SetAsDirty();
        }
    }
}
