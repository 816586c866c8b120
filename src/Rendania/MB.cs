using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Services;
using Rendania.Services.World;
using Rendania.View;
using Rendania.View.HUD;
using UniRx;
using UnityEngine;

namespace Rendania
{
    public class MB : MonoBehaviour
    {
        #region GETTERS

        public static Rendania.Controller.IController Controller => Serviceable.Controller;
        public static IServices Services => Serviceable.Services;
        public static Rendania.Model.Settings Settings => Serviceable.Settings;
        public static Rendania.Model.Prefabs Prefabs => Serviceable.Prefabs;
        public static Rendania.Sound.ISoundsManager SoundsManager => Serviceable.SoundsManager;
        public static Rendania.Model.Sound.SoundReferences Sounds => Serviceable.Sounds;
        public static InputConfig.DefaultActions InputConfig => Serviceable.InputConfig;
        public static Rendania.Model.Configs.BuildData Build => Serviceable.Build;
        public static Rendania.Controller.IMetaController MetaController => Serviceable.MetaController;
        public static IMetaServices MetaServices => Serviceable.MetaServices;
        public static Rendania.Controller.IWorldController WorldController => Serviceable.WorldController;
        public static Rendania.Services.World.IWorldServices WorldServices => Serviceable.WorldServices;
        public static Rendania.Controller.IGameController GameController => Serviceable.GameController;
        public static IGameServices GameServices => Serviceable.GameServices;
        public static Rendania.WorldMap.BiomeModel Biome => Serviceable.Biome;
        public static IRXService RXService => Serviceable.RXService;
        public static ITimeService TimeService => Serviceable.TimeService;
        public static IPopupsService PopupsService => Serviceable.PopupsService;
        public static IPrefabsService PrefabsService => Serviceable.PrefabsService;
        public static IPrefsService PrefsService => Serviceable.PrefsService;
        public static IClientPrefsService ClientPrefsService => Serviceable.ClientPrefsService;
        public static IRichTextService RichTextService => Serviceable.RichTextService;
        public static IBackableService BackableService => Serviceable.BackableService;
        public static ITextsService TextsService => Serviceable.TextsService;
        public static IInputService InputService => Serviceable.InputService;
        public static IBlackboardService BlackboardService => Serviceable.BlackboardService;
        public static IImageService ImageService => Serviceable.ImageService;
        public static ITooltipsService TooltipsService => Serviceable.TooltipsService;
        public static IProfilesService ProfilesService => Serviceable.ProfilesService;
        public static ISavesIOService SavesIOService => Serviceable.SavesIOService;
        public static IPlatformService PlatformService => Serviceable.PlatformService;
        public static Rendania.Services.Twitch.ITwitchService TwitchService => Serviceable.TwitchService;
        public static Rendania.Services.Twitch.ITwitchPrefsService TwitchPrefsService => Serviceable.TwitchPrefsService;
        public static Rendania.Services.Twitch.ITwitchChattersService TwitchChattersService => Serviceable.TwitchChattersService;
        public static Rendania.Services.Twitch.ITwitchChatService TwitchChatService => Serviceable.TwitchChatService;
        public static Rendania.Services.Twitch.ITwitchPollService TwitchPollService => Serviceable.TwitchPollService;
        public static IMetaStateService MetaStateService => Serviceable.MetaStateService;
        public static IMetaPerksService MetaPerksService => Serviceable.MetaPerksService;
        public static IAnalyticsService AnalyticsService => Serviceable.AnalyticsService;
        public static IGameSaveService GameSaveService => Serviceable.GameSaveService;
        public static IMetaConditionsService MetaConditionsService => Serviceable.MetaConditionsService;
        public static IMetaEconomyService MetaEconomyService => Serviceable.MetaEconomyService;
        public static ITutorialService TutorialService => Serviceable.TutorialService;
        public static IWorldStateService WorldStateService => Serviceable.WorldStateService;
        public static IGoalsService GoalsService => Serviceable.GoalsService;
        public static IIdentityService IdentityService => Serviceable.IdentityService;
        public static IDailyService DailyService => Serviceable.DailyService;
        public static ISavesSupportService SavesSupportService => Serviceable.SavesSupportService;
        public static IStaticRecipesService StaticRecipesService => Serviceable.StaticRecipesService;
        public static Rendania.Services.World.IWorldMapService WorldMapService => Serviceable.WorldMapService;
        public static Rendania.Services.World.IWorldBlackboardService WorldBlackboardService => Serviceable.WorldBlackboardService;
        public static Rendania.Services.World.IWorldCalendarService WorldCalendarService => Serviceable.WorldCalendarService;
        public static Rendania.Services.World.IWorldTimeService WorldTimeService => Serviceable.WorldTimeService;
        public static Rendania.Services.World.IWorldPathfindingService WorldPathfindingService => Serviceable.WorldPathfindingService;
        public static IMapService MapService => Serviceable.MapService;
        public static IVillagersService VillagersService => Serviceable.VillagersService;
        public static IItemsPoolService ItemsPoolService => Serviceable.ItemsPoolService;
        public static IBuildingsService BuildingsService => Serviceable.BuildingsService;
        public static IBuildingsFinderService BuildingsFinderService => Serviceable.BuildingsFinderService;
        public static IRoadsService RoadsService => Serviceable.RoadsService;
        public static IGameInputService GameInputService => Serviceable.GameInputService;
        public static IStorageService StorageService => Serviceable.StorageService;
        public static INewsService NewsService => Serviceable.NewsService;
        public static IGoodsService GoodsService => Serviceable.GoodsService;
        public static IStateService StateService => Serviceable.StateService;
        public static IStatsService StatsService => Serviceable.StatsService;
        public static IGameTimeService GameTimeService => Serviceable.GameTimeService;
        public static ICalendarService CalendarService => Serviceable.CalendarService;
        public static IResolveService ResolveService => Serviceable.ResolveService;
        public static IMapGenerationService MapGenerationService => Serviceable.MapGenerationService;
        public static IOrdersService OrdersService => Serviceable.OrdersService;
        public static IEffectsService EffectsService => Serviceable.EffectsService;
        public static IResourcesService ResourcesService => Serviceable.ResourcesService;
        public static IDepositsService DepositsService => Serviceable.DepositsService;
        public static ISpringsService SpringsService => Serviceable.SpringsService;
        public static IGladesService GladesService => Serviceable.GladesService;
        public static IModeService ModeService => Serviceable.ModeService;
        public static IConstructionService ConstructionService => Serviceable.ConstructionService;
        public static IPerksService PerksService => Serviceable.PerksService;
        public static IProgressScoreService ProgressScoreService => Serviceable.ProgressScoreService;
        public static ITradeService TradeService => Serviceable.TradeService;
        public static IGameBlackboardService GameBlackboardService => Serviceable.GameBlackboardService;
        public static IGameContentService GameContentService => Serviceable.GameContentService;
        public static IReputationService ReputationService => Serviceable.ReputationService;
        public static IStorageLimitsService StorageLimitsService => Serviceable.StorageLimitsService;
        public static IProductionService ProductionService => Serviceable.ProductionService;
        public static IRecipesService RecipesService => Serviceable.RecipesService;
        public static IWorkplacesService WorkplacesService => Serviceable.WorkplacesService;
        public static IReputationRewardsService ReputationRewardsService => Serviceable.ReputationRewardsService;
        public static IGameAnalyticsService GameAnalyticsService => Serviceable.GameAnalyticsService;
        public static ITimeScaleService TimeScaleService => Serviceable.TimeScaleService;
        public static IBiomeService BiomeService => Serviceable.BiomeService;
        public static INewcomersService NewcomersService => Serviceable.NewcomersService;
        public static IHostilityService HostilityService => Serviceable.HostilityService;
        public static INeedsService NeedsService => Serviceable.NeedsService;
        public static IFitnessService FitnessService => Serviceable.FitnessService;
        public static ISeasonEffectsService SeasonEffectsService => Serviceable.SeasonEffectsService;
        public static IRacesService RacesService => Serviceable.RacesService;
        public static IWorkshopsService WorkshopsService => Serviceable.WorkshopsService;
        public static ICornerstonesService CornerstonesService => Serviceable.CornerstonesService;
        public static IAltarService AltarService => Serviceable.AltarService;
        public static ITradeRoutesService TradeRoutesService => Serviceable.TradeRoutesService;
        public static IBlightService BlightService => Serviceable.BlightService;
        public static ICartsService CartsService => Serviceable.CartsService;
        public static IConditionsService ConditionsService => Serviceable.ConditionsService;
        public static IRainpunkService RainpunkService => Serviceable.RainpunkService;
        public static Rendania.Services.Twitch.ITwitchChatGameService TwitchChatGameService => Serviceable.TwitchChatGameService;
        public static IHearthService HearthService => Serviceable.HearthService;
        public static float GameTime => Serviceable.GameTime;
        public static bool IsGameActive => Serviceable.IsGameActive;
        public static bool WasNotLoaded => Serviceable.WasNotLoaded;
        public static bool WasLoaded => Serviceable.WasLoaded;
        public static bool IsDebugMode => Serviceable.IsDebugMode;
        public static ICorsairService CorsairService => Services.CorsairService;

        #endregion

        public bool ActiveSelf => gameObject.activeSelf;
        public bool ActiveInHierarchy => gameObject.activeInHierarchy;
        public bool Destroyed => this == null;
        public Vector3 Position => transform.position;
        public virtual RectTransform RectTransform => transform as RectTransform;

        public virtual Vector2 GetRectSize() => RectTransform.sizeDelta;

        public void SetActive(bool active) => gameObject.SetActive(active);

        public void Destroy() => Destroy(gameObject);

        public void Destroy(float delay) => Destroy(gameObject, delay);

        public void SetAsLast() => transform.SetAsLastSibling();

        public GameObject FindChild(string path) => transform.Find(path).gameObject;

        public CancellationToken GetDestroyToken() => this.GetCancellationTokenOnDestroy();

        protected DecisionPopup GetDecisionPopup() => BlackboardService.DecisionPopup.Value;

        #region CHILDREN

        // Editor set-up helpers: keep a serialized reference, or find it under this object
        // (path from an ancestor parentDepth levels up, or a child by index or name; a suffix filters by object name).
        public void EnsureComponent<T>(T current, out T result, string path = null, int parentDepth = 0,
            string gameObjectSuffix = null, int index = -1, string name = null) where T : UnityEngine.Object
        {
            var parent = FindParent(path, parentDepth, index, name);
            result = current != null || parent == null ? current : FindIn<T>(parent, gameObjectSuffix).FirstOrDefault();
        }

        public void EnsureComponent<T>(ref T current, string path = null, int forcePosition = -1) where T : UnityEngine.Object
            => EnsureComponent(current, out current, path, index: forcePosition);

        public void EnsureArray<T>(List<T> current, out List<T> result, string path = null, int parentDepth = 0,
            string gameObjectSuffix = null) where T : UnityEngine.Object
        {
            var parent = FindParent(path, parentDepth, -1, null);
            result = current != null && current.Count > 0 || parent == null
                ? current
                : FindIn<T>(parent, gameObjectSuffix).ToList();
        }

        public void EnsureArray<T>(T[] current, out T[] result, string path = null, int parentDepth = 0,
            string gameObjectSuffix = null) where T : UnityEngine.Object
        {
            var parent = FindParent(path, parentDepth, -1, null);
            result = current != null && current.Length > 0 || parent == null
                ? current
                : FindIn<T>(parent, gameObjectSuffix).ToArray();
        }

        public void EnsureArray<T>(ref List<T> current, string path = null) where T : UnityEngine.Object
            => EnsureArray(current, out current, path);

        public void EnsureArray<T>(ref T[] current, string path = null) where T : UnityEngine.Object
            => EnsureArray(current, out current, path);

        private Transform FindParent(string path, int parentDepth, int index, string name)
        {
            var parent = transform;
            for (var i = 0; i < parentDepth && parent != null; i++)
                parent = parent.parent;

            if (parent != null && path != null)
                parent = parent.Find(path);
            if (parent != null && index >= 0)
                parent = index < parent.childCount ? parent.GetChild(index) : null;
            if (parent != null && name != null)
                parent = parent.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == name);

            return parent;
        }

        private static IEnumerable<T> FindIn<T>(Transform parent, string gameObjectSuffix) where T : UnityEngine.Object
        {
            if (typeof(T) == typeof(GameObject))
                return gameObjectSuffix == null
                    ? new[] { parent.gameObject as T }
                    : parent.GetComponentsInChildren<Transform>(true)
                        .Where(t => t.name.EndsWith(gameObjectSuffix))
                        .Select(t => t.gameObject as T);

            var found = gameObjectSuffix == null
                ? parent.GetComponents<Component>().OfType<T>()
                : Enumerable.Empty<T>();
            return found.Any()
                ? found
                : parent.GetComponentsInChildren<Component>(true)
                    .Where(c => gameObjectSuffix == null || c.name.EndsWith(gameObjectSuffix))
                    .OfType<T>();
        }

        public T GetOrCreate<T>(List<T> slots, int index) where T : Component => slots.GetOrCreate(index);

        public void HideRest<T>(List<T> slots, int index = 0) where T : Component => slots.HideRest(index);

        public void HideRest<T>(T[] slots, int index = 0) where T : Component
        {
            for (var i = index; i < slots.Length; i++)
                slots[i].gameObject.SetActive(false);
        }

        protected void SetAsDirty(UnityEngine.Object target = null)
        {
#if UNITY_EDITOR
            UnityEditor.EditorUtility.SetDirty(target != null ? target : this);
#endif
        }

        #endregion

        #region SLOTS

        protected void SetUpEffects(List<EffectSlot> slots, IEnumerable<EffectModel> effects)
        {
            var index = 0;
            foreach (var effect in effects)
                GetOrCreate(slots, index++).SetUp(effect);
            HideRest(slots, index);
        }

        protected void SetUpEffects(List<EffectSlot> slots, IEnumerable<EffectModel> effects, bool isPositive)
        {
            var index = 0;
            foreach (var effect in effects)
                GetOrCreate(slots, index++).SetUp(effect, isPositive);
            HideRest(slots, index);
        }

        protected void SetUpEffects(List<EffectSlot> slots, IEnumerable<string> effects)
            => SetUpEffects(slots, effects.Select(Settings.GetEffect));

        protected void SetUpEffects(List<EffectSlot> slots, IEnumerable<string> effects, bool isPositive)
            => SetUpEffects(slots, effects.Select(Settings.GetEffect), isPositive);

        protected void SetUpEffects(List<EffectSlot> slots, IEnumerable<EffectModel> effects,
            EffectContextType contextType, int contextId, bool isPositive)
        {
            var index = 0;
            foreach (var effect in effects)
                GetOrCreate(slots, index++).SetUp(effect, contextType, contextId, isPositive);
            HideRest(slots, index);
        }

        protected void SetUpGoods(List<GoodSlot> slots, IEnumerable<Good> goods)
        {
            var index = 0;
            foreach (var good in goods)
                GetOrCreate(slots, index++).SetUp(good);
            HideRest(slots, index);
        }

        #endregion

        #region TEXTS

        public string GetText(string key) => TextsGatekeeper.GetText(key);

        public string GetText(string key, params object[] args)
        {
            try
            {
                return string.Format(GetText(key), args);
            }
            catch (FormatException)
            {
                Log.Warning($"Can't format {key} and it's {args.Length} args");
                return key;
            }
        }

        #endregion

        #region READINESS

        protected void CallWhenControllerReady(Action callback)
            => CallWhen(() => Controller != null && Services.Loaded, callback);

        protected void CallWhenMetaControllerReady(Action callback)
            => CallWhen(() => MetaController != null && MetaServices != null && MetaServices.Loaded, callback);

        protected void CallWhen(Func<bool> condition, Action callback)
        {
            if (condition())
            {
                callback();
                return;
            }

            CallWhenAsync(condition, callback).Forget();
        }

        async UniTaskVoid CallWhenAsync(Func<bool> condition, Action callback)
        {
            await UniTask.WaitUntil(condition, cancellationToken: GetDestroyToken());
            callback();
        }

        #endregion

        #region UPDATES

        protected void SetUpUpdate(Action action, bool onlyWhenActive = false)
            => RXService.EveryUpdate()
                .Where(_ => !onlyWhenActive || ActiveInHierarchy)
                .Subscribe(_ => action())
                .AddTo(this);

        protected virtual float SlowUpdateInterval => .5f;

        protected void SetUpSlowUpdate(Action action, bool onlyWhenActive = false)
            => RXService.Interval(SlowUpdateInterval)
                .Where(_ => !onlyWhenActive || ActiveInHierarchy)
                .Subscribe(_ => action())
                .AddTo(this);

        protected void SetUpDebugUpdate(Action action)
        {
            if (IsDebugMode)
                SetUpUpdate(action);
        }

        #endregion

        #region SOUNDS

        protected void PlayRegularClickSound() => SoundsManager.PlayButtonSound();

        protected void PlayFailedClickSound() => SoundsManager.PlayFailedSound();

        #endregion

        #region LOG

        protected void LogInfo(object message) => Log.Info(message, this);

        #endregion
    }
}
