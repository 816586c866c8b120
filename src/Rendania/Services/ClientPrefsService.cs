/*
 * Holds each player option as a reactive property tied to a prefs key. OnLoading first gives
 * Language its default from the localization config, then BindAll loads every stored value over
 * its default while recording one saver and one resetter per option, and finally hooks the display
 * options to the screen and quality settings. Save runs all savers and Reset all resetters, so a
 * value changed in memory reaches the prefs only when Save is called. Fuels and key bindings are
 * kept as JSON strings rather than one key per value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model.Options;
using UniRx;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Rendania.Services
{
    // The player's options, kept across runs in the prefs (PrefsService); every property starts at its default.
    public class ClientPrefsService : Service, IClientPrefsService
    {
        /// <summary>
        /// Every key is this prefix plus the option's name, e.g. MasterVolume is stored under
        /// ClientPrefs_MasterVolume.
        /// </summary>
        const string KeyPrefix = "ClientPrefs_";

        /// <summary>
        /// Fires once per Reset, after every resetter has run, so listeners read only defaults.
        /// </summary>
        public Subject<Unit> OnPrefsReset { get; } = new Subject<Unit>();
        /// <summary>
        /// Volumes keep the options sliders' 0..1 range; these are their defaults.
        /// </summary>
        public ReactiveProperty<float> MasterVolume { get; } = new ReactiveProperty<float>(1f);
        public ReactiveProperty<float> MusicVolume { get; } = new ReactiveProperty<float>(0.7f);
        public ReactiveProperty<float> AmbientVolume { get; } = new ReactiveProperty<float>(0.7f);
        public ReactiveProperty<float> EffectsVolume { get; } = new ReactiveProperty<float>(0.8f);
        public ReactiveProperty<float> IntroVolume { get; } = new ReactiveProperty<float>(0.8f);

        /// <summary>
        /// Multipliers: the options sliders give the three sensitivities 0.1..3 and the texts and
        /// UI sizes 0.5..2 (Scenes.optionsSliders), and 1 leaves a value unscaled.
        /// </summary>
        public ReactiveProperty<float> CameraMouseSensitivity { get; } = new ReactiveProperty<float>(1f);
        public ReactiveProperty<float> CameraKeyboardSensitivity { get; } = new ReactiveProperty<float>(1f);
        public ReactiveProperty<float> CameraRotationSensitivity { get; } = new ReactiveProperty<float>(1f);
        public ReactiveProperty<bool> CameraRotationInversion { get; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<bool> CameraZoomInversion { get; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<bool> CameraEdgeScrolling { get; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<bool> AllowUnsupportedUISize { get; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<float> TextsSize { get; } = new ReactiveProperty<float>(1f);
        public ReactiveProperty<float> UISize { get; } = new ReactiveProperty<float>(1f);
        public ReactiveProperty<float> UIScrollSensitivity { get; } = new ReactiveProperty<float>(1f);
        public ReactiveProperty<float> ShadowsFadeDistance { get; } = new ReactiveProperty<float>(1f);
        public ReactiveProperty<bool> ComplexEffects { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> MuteInBackground { get; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<bool> LightningFlashes { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> ScreenFog { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> MotionBlur { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> DeapthOfField { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> ChromaticAberration { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> WorldMapGrid { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> IngredientsTooltipEnabled { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> ReverseBuildingRotation { get; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<bool> MovingRecipesEnabled { get; } = new ReactiveProperty<bool>(true);

        /// <summary>
        /// Goes straight to QualitySettings.vSyncCount, so 1 waits for one vertical blank per frame
        /// and 0 turns vertical sync off.
        /// </summary>
        public ReactiveProperty<int> VSync { get; } = new ReactiveProperty<int>(1);
        /// <summary>
        /// Goes to Application.targetFrameRate, where -1 leaves the frame rate to the platform's
        /// default.
        /// </summary>
        public ReactiveProperty<int> MaxFPS { get; } = new ReactiveProperty<int>(-1);
        public ReactiveProperty<bool> FPSCounter { get; } = new ReactiveProperty<bool>(false);
        /// <summary>
        /// Both read the screen when the service object is constructed, so the defaults Reset
        /// restores are the display's state at that moment, not a fixed mode.
        /// </summary>
        public ReactiveProperty<Resolution> Resolution { get; } = new ReactiveProperty<Resolution>(Screen.currentResolution);
        public ReactiveProperty<FullScreenMode> ScreenMode { get; } = new ReactiveProperty<FullScreenMode>(Screen.fullScreenMode);
        public ReactiveProperty<GraphicsLevel> GraphicsLevel { get; } = new ReactiveProperty<GraphicsLevel>(Model.Options.GraphicsLevel.Rec);

        public ReactiveProperty<bool> TutorialEnabled { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> PanCameraOutsideMainScreen { get; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<bool> AutoTrackOrders { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AutoCompleteTimedOrders { get; } = new ReactiveProperty<bool>(false);

        public ReactiveProperty<bool> AutoCollectTradeRoutes { get; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<bool> AutoLoadLimits { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> SaveStoragesLimits { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AutoResetRecipesPopup { get; } = new ReactiveProperty<bool>(true);

        /// <summary>
        /// Stored as a plain int under ClientPrefs_DefaultCampMode, with 0 as its default.
        /// </summary>
        public ReactiveProperty<int> DefaultCampMode { get; } = new ReactiveProperty<int>(0);
        public ReactiveProperty<bool> RawFoodDefaultConsumptionPermit { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> ComplexNeedsDefaultConsumptionPermit { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AllIngredientsByDefault { get; } = new ReactiveProperty<bool>(true);

        /// <summary>
        /// Starts null; OnLoading sets the fallback language before binding, so that fallback is
        /// the default both for loading and for Reset.
        /// </summary>
        public ReactiveProperty<string> Language { get; } = new ReactiveProperty<string>();

        /// <summary>
        /// Alerts start on and the autopauses below start off; a profile that never saved keeps
        /// these.
        /// </summary>
        public ReactiveProperty<bool> AlertsLowFuel { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsNoDeposits { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsNoNaturalResources { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsNoFarmfields { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsLowFire { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsLowFood { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsCompletedOrders { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsCompletedTimedOrders { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsNewcomers { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsSeasonRewards { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsLowResolve { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsFireDown { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsVillagerLoss { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsBuildingLoss { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsTraderArrived { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsTradeRouteCompleted { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsForceTradeRouteCompleted { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsUnseenRelics { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsUnstartedRelics { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsNoFirekeeper { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsTimeSpent { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsBlight { get; } = new ReactiveProperty<bool>(true);
        public ReactiveProperty<bool> AlertsDeadlyHostility { get; } = new ReactiveProperty<bool>(true);

        public ReactiveProperty<bool> DrizzleAutopause { get; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<bool> ClearanceAutopause { get; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<bool> StormAutopause { get; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<bool> RegularGladeAutopause { get; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<bool> DangerousGladeAutopause { get; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<bool> ForbiddenGladeAutopause { get; } = new ReactiveProperty<bool>(false);
        public ReactiveProperty<bool> TraderArrivalAutopause { get; } = new ReactiveProperty<bool>(false);

        // mouse button index: -1 = none, 0 = left, 1 = right, 2 = middle
        public ReactiveProperty<int> PickMouseButton { get; } = new ReactiveProperty<int>(0);
        /// <summary>
        /// By default camera movement shares the left button with picking; rotation uses the middle
        /// one and cancel the right.
        /// </summary>
        public ReactiveProperty<int> CameraMovementMouseButton { get; } = new ReactiveProperty<int>(0);
        public ReactiveProperty<int> CameraRotationMouseButton { get; } = new ReactiveProperty<int>(2);
        public ReactiveProperty<int> CancelMouseButton { get; } = new ReactiveProperty<int>(1);

        /// <summary>
        /// Replaced, not edited, by loading and by Reset, so code that kept the earlier list holds
        /// one that is no longer saved.
        /// </summary>
        public List<string> FuelAllowedByDefault { get; private set; } = new List<string>();

        /// <summary>
        /// One entry per option, added in BindAll's order; Save and Reset do nothing but run them.
        /// </summary>
        readonly List<Action> savers = new List<Action>();
        readonly List<Action> resetters = new List<Action>();

        /// <summary>
        /// Bindings read PrefsService while loading, so that service has to be loaded first.
        /// </summary>
        protected override IService[] GetDependencies() => new IService[] { Serviceable.PrefsService };

        /// <summary>
        /// Order matters: Language must hold its default before BindAll captures defaults, and the
        /// display hooks come after binding so they apply the loaded values, not the defaults.
        /// </summary>
        protected override UniTask OnLoading()
        {
            Language.Value = Serviceable.Settings.locaConfig.fallbackLoca;
            BindAll();
            ApplyDisplay();
            return base.OnLoading();
        }

        /// <summary>
        /// Each key comes from nameof, so renaming a property changes its key and its stored value
        /// is no longer found.
        /// </summary>
        void BindAll()
        {
            Bind(MasterVolume, nameof(MasterVolume));
            Bind(MusicVolume, nameof(MusicVolume));
            Bind(AmbientVolume, nameof(AmbientVolume));
            Bind(EffectsVolume, nameof(EffectsVolume));
            Bind(IntroVolume, nameof(IntroVolume));

            Bind(CameraMouseSensitivity, nameof(CameraMouseSensitivity));
            Bind(CameraKeyboardSensitivity, nameof(CameraKeyboardSensitivity));
            Bind(CameraRotationSensitivity, nameof(CameraRotationSensitivity));
            Bind(CameraRotationInversion, nameof(CameraRotationInversion));
            Bind(CameraZoomInversion, nameof(CameraZoomInversion));
            Bind(CameraEdgeScrolling, nameof(CameraEdgeScrolling));
            Bind(AllowUnsupportedUISize, nameof(AllowUnsupportedUISize));
            Bind(TextsSize, nameof(TextsSize));
            Bind(UISize, nameof(UISize));
            Bind(UIScrollSensitivity, nameof(UIScrollSensitivity));
            Bind(ShadowsFadeDistance, nameof(ShadowsFadeDistance));
            Bind(ComplexEffects, nameof(ComplexEffects));
            Bind(MuteInBackground, nameof(MuteInBackground));
            Bind(LightningFlashes, nameof(LightningFlashes));
            Bind(ScreenFog, nameof(ScreenFog));
            Bind(MotionBlur, nameof(MotionBlur));
            Bind(DeapthOfField, nameof(DeapthOfField));
            Bind(ChromaticAberration, nameof(ChromaticAberration));
            Bind(WorldMapGrid, nameof(WorldMapGrid));
            Bind(IngredientsTooltipEnabled, nameof(IngredientsTooltipEnabled));
            Bind(ReverseBuildingRotation, nameof(ReverseBuildingRotation));
            Bind(MovingRecipesEnabled, nameof(MovingRecipesEnabled));

            Bind(VSync, nameof(VSync));
            Bind(MaxFPS, nameof(MaxFPS));
            Bind(FPSCounter, nameof(FPSCounter));
            BindResolution();
            BindEnum(ScreenMode, nameof(ScreenMode));
            // ScreenMode and GraphicsLevel are enums and Resolution a struct, so they need the
            // converting binders below.
            BindEnum(GraphicsLevel, nameof(GraphicsLevel));

            Bind(TutorialEnabled, nameof(TutorialEnabled));
            Bind(PanCameraOutsideMainScreen, nameof(PanCameraOutsideMainScreen));
            Bind(AutoTrackOrders, nameof(AutoTrackOrders));
            Bind(AutoCompleteTimedOrders, nameof(AutoCompleteTimedOrders));

            Bind(AutoCollectTradeRoutes, nameof(AutoCollectTradeRoutes));
            Bind(AutoLoadLimits, nameof(AutoLoadLimits));
            Bind(SaveStoragesLimits, nameof(SaveStoragesLimits));
            Bind(AutoResetRecipesPopup, nameof(AutoResetRecipesPopup));

            Bind(DefaultCampMode, nameof(DefaultCampMode));
            Bind(RawFoodDefaultConsumptionPermit, nameof(RawFoodDefaultConsumptionPermit));
            Bind(ComplexNeedsDefaultConsumptionPermit, nameof(ComplexNeedsDefaultConsumptionPermit));
            Bind(AllIngredientsByDefault, nameof(AllIngredientsByDefault));

            Bind(Language, nameof(Language));

            Bind(AlertsLowFuel, nameof(AlertsLowFuel));
            Bind(AlertsNoDeposits, nameof(AlertsNoDeposits));
            Bind(AlertsNoNaturalResources, nameof(AlertsNoNaturalResources));
            Bind(AlertsNoFarmfields, nameof(AlertsNoFarmfields));
            Bind(AlertsLowFire, nameof(AlertsLowFire));
            Bind(AlertsLowFood, nameof(AlertsLowFood));
            Bind(AlertsCompletedOrders, nameof(AlertsCompletedOrders));
            Bind(AlertsCompletedTimedOrders, nameof(AlertsCompletedTimedOrders));
            Bind(AlertsNewcomers, nameof(AlertsNewcomers));
            Bind(AlertsSeasonRewards, nameof(AlertsSeasonRewards));
            Bind(AlertsLowResolve, nameof(AlertsLowResolve));
            Bind(AlertsFireDown, nameof(AlertsFireDown));
            Bind(AlertsVillagerLoss, nameof(AlertsVillagerLoss));
            Bind(AlertsBuildingLoss, nameof(AlertsBuildingLoss));
            Bind(AlertsTraderArrived, nameof(AlertsTraderArrived));
            Bind(AlertsTradeRouteCompleted, nameof(AlertsTradeRouteCompleted));
            Bind(AlertsForceTradeRouteCompleted, nameof(AlertsForceTradeRouteCompleted));
            Bind(AlertsUnseenRelics, nameof(AlertsUnseenRelics));
            Bind(AlertsUnstartedRelics, nameof(AlertsUnstartedRelics));
            Bind(AlertsNoFirekeeper, nameof(AlertsNoFirekeeper));
            Bind(AlertsTimeSpent, nameof(AlertsTimeSpent));
            Bind(AlertsBlight, nameof(AlertsBlight));
            Bind(AlertsDeadlyHostility, nameof(AlertsDeadlyHostility));

            Bind(DrizzleAutopause, nameof(DrizzleAutopause));
            Bind(ClearanceAutopause, nameof(ClearanceAutopause));
            Bind(StormAutopause, nameof(StormAutopause));
            Bind(RegularGladeAutopause, nameof(RegularGladeAutopause));
            Bind(DangerousGladeAutopause, nameof(DangerousGladeAutopause));
            Bind(ForbiddenGladeAutopause, nameof(ForbiddenGladeAutopause));
            Bind(TraderArrivalAutopause, nameof(TraderArrivalAutopause));

            Bind(PickMouseButton, nameof(PickMouseButton));
            Bind(CameraMovementMouseButton, nameof(CameraMovementMouseButton));
            Bind(CameraRotationMouseButton, nameof(CameraRotationMouseButton));
            Bind(CancelMouseButton, nameof(CancelMouseButton));

            // Fuels and key bindings are not reactive properties and register their own saver and
            // resetter.
            BindFuels();
            BindKeyBindings();
        }

        // Each property reads its stored value (its current value is the default), and registers its save and reset.
        void Bind<T>(ReactiveProperty<T> property, Func<T, T> load, Action<T> save)
        {
            // Captured before loading, so Reset returns to the value the property had at
            // construction (or, for Language, from OnLoading).
            var defaultValue = property.Value;
            // The load function gets the default to return when nothing is stored.
            property.Value = load(defaultValue);
            // Reads the property at save time, so Save writes whatever value it then holds.
            savers.Add(() => save(property.Value));
            // Setting a different value notifies subscribers, so resetting a display option
            // applies it at once through ApplyDisplay.
            resetters.Add(() => property.Value = defaultValue);
        }

        /// <summary>
        /// Float, bool, int and string options each use the PrefsService getter and setter of their
        /// type.
        /// </summary>
        void Bind(ReactiveProperty<float> property, string name)
            => Bind(property, d => Serviceable.PrefsService.GetFloat(KeyPrefix + name, d), v => Serviceable.PrefsService.SetFloat(KeyPrefix + name, v));

        /// <summary>
        /// A bool with nothing stored loads its default, e.g. CameraEdgeScrolling loads false.
        /// </summary>
        void Bind(ReactiveProperty<bool> property, string name)
            => Bind(property, d => Serviceable.PrefsService.GetBool(KeyPrefix + name, d), v => Serviceable.PrefsService.SetBool(KeyPrefix + name, v));

        void Bind(ReactiveProperty<int> property, string name)
            => Bind(property, d => Serviceable.PrefsService.GetInt(KeyPrefix + name, d), v => Serviceable.PrefsService.SetInt(KeyPrefix + name, v));

        /// <summary>
        /// Language with nothing stored loads the fallback language that OnLoading set as its
        /// default.
        /// </summary>
        void Bind(ReactiveProperty<string> property, string name)
            => Bind(property, d => Serviceable.PrefsService.GetString(KeyPrefix + name, d), v => Serviceable.PrefsService.SetString(KeyPrefix + name, v));

        /// <summary>
        /// Enums are kept as their underlying int: FullScreenMode.Windowed, whose value is 3, is
        /// stored as 3. Enum.ToObject does not check that a stored int names a member, so an
        /// unknown number comes back as that number cast to T.
        /// </summary>
        void BindEnum<T>(ReactiveProperty<T> property, string name) where T : Enum
            => Bind(property,
                d => (T)Enum.ToObject(typeof(T), Serviceable.PrefsService.GetInt(KeyPrefix + name, Convert.ToInt32(d))),
                v => Serviceable.PrefsService.SetInt(KeyPrefix + name, Convert.ToInt32(v)));

        /// <summary>
        /// Stored as three int keys; each missing key falls back to its part of the default, e.g. a
        /// stored width and height with no refresh rate keep the default's refresh rate.
        /// </summary>
        void BindResolution()
            => Bind(Resolution,
                d => new Resolution
                {
                    width = Serviceable.PrefsService.GetInt(KeyPrefix + "ResolutionWidth", d.width),
                    height = Serviceable.PrefsService.GetInt(KeyPrefix + "ResolutionHeight", d.height),
                    refreshRate = Serviceable.PrefsService.GetInt(KeyPrefix + "ResolutionRefreshRate", d.refreshRate),
                },
                v =>
                {
                    // Written under the same three keys the loader reads.
                    Serviceable.PrefsService.SetInt(KeyPrefix + "ResolutionWidth", v.width);
                    Serviceable.PrefsService.SetInt(KeyPrefix + "ResolutionHeight", v.height);
                    Serviceable.PrefsService.SetInt(KeyPrefix + "ResolutionRefreshRate", v.refreshRate);
                });

        void BindFuels()
        {
            // The whole list is one JSON string under ClientPrefs_FuelAllowedByDefault.
            const string key = KeyPrefix + nameof(FuelAllowedByDefault);
            // A null result stands for no stored list, in which case every burnable good is
            // allowed.
            var stored = Serviceable.PrefsService.GetString(key, null);
            FuelAllowedByDefault = stored != null ? JSON.FromJson<List<string>>(stored) : GetFuels();
            savers.Add(() => Serviceable.PrefsService.SetString(key, JSON.ToJson(FuelAllowedByDefault)));
            // Reset rebuilds the list from the settings' burnable goods rather than restoring the
            // one loaded.
            resetters.Add(() => FuelAllowedByDefault = GetFuels());
        }

        // A new profile burns every fuel; the options' toggles turn one off.
        List<string> GetFuels() => Serviceable.Settings.Goods.Where(g => g.canBeBurned).Select(g => g.Name).ToList();

        // The keys rebound in the options (KeyBindingsPanel) are the input config's binding overrides.
        void BindKeyBindings()
        {
            // Only the overrides are stored; with none stored the config keeps the bindings it
            // already has.
            const string key = KeyPrefix + "KeyBindings";
            var config = Serviceable.InputService.Config;
            // Null as the default makes a profile that never saved its bindings skip the load.
            var stored = Serviceable.PrefsService.GetString(key, null);
            if (stored != null)
                config.LoadBindingOverridesFromJson(stored);
            // Save writes the overrides as they stand; Reset removes them all, returning every
            // action to its bindings without overrides.
            savers.Add(() => Serviceable.PrefsService.SetString(key, config.SaveBindingOverridesAsJson()));
            resetters.Add(() => config.RemoveAllBindingOverrides());
        }

        // The display options take effect when they change.
        void ApplyDisplay()
        {
            // Subscribing also emits the current value, so each setting is applied once here with
            // the loaded value and again on every change.
            VSync.Subscribe(v => QualitySettings.vSyncCount = v).AddTo(destroyDisposables);
            MaxFPS.Subscribe(v => Application.targetFrameRate = v).AddTo(destroyDisposables);
            // Both feed one call, so a change to either applies resolution and mode together; on
            // subscribing it runs twice.
            Resolution.Subscribe(_ => ApplyResolution()).AddTo(destroyDisposables);
            ScreenMode.Subscribe(_ => ApplyResolution()).AddTo(destroyDisposables);
        }

        /// <summary>
        /// Uses the overload that takes a full screen mode and a refresh rate, passing all three
        /// stored parts of the resolution.
        /// </summary>
        void ApplyResolution()
            => Screen.SetResolution(Resolution.Value.width, Resolution.Value.height, ScreenMode.Value, Resolution.Value.refreshRate);

        public void Save()
        {
            // Every option is written, changed or not.
            savers.ForEach(s => s());
            Log.Info("[Prefs] Client prefs saved");
        }

        public void Reset()
        {
            // Only memory and the key binding config change here; the prefs keep the old values
            // until Save runs.
            resetters.ForEach(r => r());
            OnPrefsReset.OnNext(Unit.Default);
        }
    }
}
