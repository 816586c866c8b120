/*
 * Each control writes straight into its ClientPrefsService property when the player changes it.
 * SetUpControls copies the properties back into the controls; sliders and dropdowns are set
 * without raising change events, so refreshing does not write prefs. Listeners are bound once in
 * Start, and values are refreshed on every Show and after a prefs reset. A language change, the
 * tutorial skip and a reset each wait for a decision popup and act only on confirmation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model.Options;
using Rendania.View.Popups;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Popups.GameMenu
{
    // The player's settings (ClientPrefsService): a control for each setting the game reads, the language, the fuels
    // allowed by default and the key bindings (KeyBindingsPanel sets itself up), with the texts and questions of
    // Texts.UI.OptionsPopupTexts. Saved when the popup closes.
    public class OptionsPopup : Popup
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private Button resetButton;
        [SerializeField] private TMP_Dropdown languageDropdown;
        [SerializeField] private Button skipTutorialButton;
        [SerializeField] private List<AllowedFuelToggle> fuelToggles;

        [Header("Video")]
        [SerializeField] private TMP_Dropdown screenModeDropdown;
        [SerializeField] private TMP_Dropdown graphicsLevelDropdown;
        [SerializeField] private TMP_Dropdown vSyncDropdown;
        [SerializeField] private TMP_Dropdown campModeDropdown;

        [Header("Sound")]
        [SerializeField] private Slider masterVolumeSlider;
        [SerializeField] private Slider musicVolumeSlider;
        [SerializeField] private Slider ambientVolumeSlider;
        [SerializeField] private Slider effectsVolumeSlider;
        [SerializeField] private ToggleButton muteInBackgroundToggle;

        [Header("Camera")]
        [SerializeField] private Slider cameraMouseSensitivitySlider;
        [SerializeField] private Slider cameraKeyboardSensitivitySlider;
        [SerializeField] private Slider cameraRotationSensitivitySlider;
        [SerializeField] private ToggleButton cameraRotationInversionToggle;
        [SerializeField] private ToggleButton cameraZoomInversionToggle;
        [SerializeField] private ToggleButton cameraEdgeScrollingToggle;
        [SerializeField] private ToggleButton panCameraOutsideMainScreenToggle;

        [Header("Interface")]
        [SerializeField] private Slider uiSizeSlider;
        [SerializeField] private Slider textsSizeSlider;
        [SerializeField] private ToggleButton allowUnsupportedUISizeToggle;
        [SerializeField] private ToggleButton fpsCounterToggle;
        [SerializeField] private ToggleButton worldMapGridToggle;

        [Header("Graphics")]
        [SerializeField] private ToggleButton motionBlurToggle;
        [SerializeField] private ToggleButton depthOfFieldToggle;
        [SerializeField] private ToggleButton chromaticAberrationToggle;

        [Header("Gameplay")]
        [SerializeField] private ToggleButton autoTrackOrdersToggle;
        [SerializeField] private ToggleButton autoCompleteTimedOrdersToggle;
        [SerializeField] private ToggleButton autoLoadLimitsToggle;
        [SerializeField] private ToggleButton movingRecipesToggle;
        [SerializeField] private ToggleButton reverseBuildingRotationToggle;

        /// <summary>
        /// Callback from the latest Show. Hide runs it once and clears it, so a later Hide without
        /// a new Show runs nothing.
        /// </summary>
        private Action onClosed;

        protected override void Start()
        {
            base.Start();
            closeButton.AddCallback(Hide);
            resetButton.AddCallback(ResetPrefs);
            // These handlers await a decision popup, so they are started with Forget rather than
            // blocking the UI callback.
            skipTutorialButton.AddCallback(() => SkipTutorial().Forget());
            languageDropdown.onValueChanged.AddListener(index => OnLanguagePicked(index).Forget());
            // Indexes map to enum values by position in ScreenModes and GraphicsLevels, the same
            // arrays that build the option lists, so option and value orders always match.
            screenModeDropdown.onValueChanged.AddListener(index => ClientPrefsService.ScreenMode.Value = ScreenModes[index]);
            graphicsLevelDropdown.onValueChanged.AddListener(index => ClientPrefsService.GraphicsLevel.Value = GraphicsLevels[index]);
            // VSync and camp mode store the option index itself: picking option 0 writes 0, so
            // their text lists must stay in the order of the stored values.
            vSyncDropdown.onValueChanged.AddListener(index => ClientPrefsService.VSync.Value = index);
            campModeDropdown.onValueChanged.AddListener(index => ClientPrefsService.DefaultCampMode.Value = index);
            // Bound once here; SetUpSliders only moves the values later.
            BindSliders();
            // After a reset, the controls are reloaded so they show the reset values.
            ClientPrefsService.OnPrefsReset.Subscribe(_ => SetUpControls()).AddTo(this);
        }

        public void Show(Action onClosed) => Show(onClosed, false);

        public void Show(Action onClosed, bool canSkipTutorial)
        {
            this.onClosed = onClosed;
            // The skip button shows only when the caller allows it, and is hidden again after a
            // confirmed skip.
            skipTutorialButton.SetActive(canSkipTutorial);
            SetUpControls();
            AnimateShow();
        }

        public override void Hide()
        {
            base.Hide();
            // Every close saves, whatever path calls Hide, and the save comes before the caller's
            // callback.
            ClientPrefsService.Save();
            onClosed?.Invoke();
            onClosed = null;
        }

        private void SetUpControls()
        {
            SetUpLanguages();
            SetUpFuels();
            SetUpSliders();
            SetUpDropdowns();
            SetUp(muteInBackgroundToggle, ClientPrefsService.MuteInBackground);
            SetUp(cameraRotationInversionToggle, ClientPrefsService.CameraRotationInversion);
            SetUp(cameraZoomInversionToggle, ClientPrefsService.CameraZoomInversion);
            SetUp(cameraEdgeScrollingToggle, ClientPrefsService.CameraEdgeScrolling);
            SetUp(panCameraOutsideMainScreenToggle, ClientPrefsService.PanCameraOutsideMainScreen);
            SetUp(allowUnsupportedUISizeToggle, ClientPrefsService.AllowUnsupportedUISize);
            SetUp(fpsCounterToggle, ClientPrefsService.FPSCounter);
            SetUp(worldMapGridToggle, ClientPrefsService.WorldMapGrid);
            SetUp(motionBlurToggle, ClientPrefsService.MotionBlur);
            SetUp(depthOfFieldToggle, ClientPrefsService.DeapthOfField);
            SetUp(chromaticAberrationToggle, ClientPrefsService.ChromaticAberration);
            SetUp(autoTrackOrdersToggle, ClientPrefsService.AutoTrackOrders);
            SetUp(autoCompleteTimedOrdersToggle, ClientPrefsService.AutoCompleteTimedOrders);
            SetUp(autoLoadLimitsToggle, ClientPrefsService.AutoLoadLimits);
            SetUp(movingRecipesToggle, ClientPrefsService.MovingRecipesEnabled);
            SetUp(reverseBuildingRotationToggle, ClientPrefsService.ReverseBuildingRotation);
        }

        /// <summary>
        /// Each toggle gets the pref's current value and a callback that writes the new state back
        /// into the same pref.
        /// </summary>
        private void SetUp(ToggleButton toggle, ReactiveProperty<bool> pref) => toggle.SetUp(pref.Value, isOn => pref.Value = isOn);

        /// <summary>
        /// One list of slider and pref pairs serves both binding and refreshing, so a slider added
        /// here gets both. A new array is built on each call.
        /// </summary>
        private IEnumerable<(Slider slider, ReactiveProperty<float> pref)> Sliders() => new[]
        {
            (masterVolumeSlider, ClientPrefsService.MasterVolume),
            (musicVolumeSlider, ClientPrefsService.MusicVolume),
            (ambientVolumeSlider, ClientPrefsService.AmbientVolume),
            (effectsVolumeSlider, ClientPrefsService.EffectsVolume),
            (cameraMouseSensitivitySlider, ClientPrefsService.CameraMouseSensitivity),
            (cameraKeyboardSensitivitySlider, ClientPrefsService.CameraKeyboardSensitivity),
            (cameraRotationSensitivitySlider, ClientPrefsService.CameraRotationSensitivity),
            (uiSizeSlider, ClientPrefsService.UISize),
            (textsSizeSlider, ClientPrefsService.TextsSize),
        };

        private void BindSliders()
        {
            // Each lambda captures the pref from its own pair, so every slider writes only its own
            // setting.
            foreach (var (slider, pref) in Sliders())
                slider.onValueChanged.AddListener(value => pref.Value = value);
        }

        private void SetUpSliders()
        {
            // SetValueWithoutNotify keeps the refresh from firing onValueChanged and writing the
            // same value back.
            foreach (var (slider, pref) in Sliders())
                slider.SetValueWithoutNotify(pref.Value);
        }

        private void SetUpLanguages()
        {
            // The options are rebuilt from the supported languages, then the current language is
            // selected without notifying, so OnLanguagePicked does not run during setup.
            var languages = TextsService.GetSupportedLanguages();
            languageDropdown.ClearOptions();
            languageDropdown.AddOptions(languages.Select(l => new TMP_Dropdown.OptionData(TextsService.GetDisplayNameFor(l))).ToList());
            languageDropdown.SetValueWithoutNotify(TextsService.GetIndexOf(ClientPrefsService.Language.Value));
        }

        /// <summary>
        /// Enum.GetValues returns the values sorted by their numeric value, and a value's position
        /// here is its dropdown option index.
        /// </summary>
        private static readonly FullScreenMode[] ScreenModes = (FullScreenMode[])Enum.GetValues(typeof(FullScreenMode));
        private static readonly GraphicsLevel[] GraphicsLevels = (GraphicsLevel[])Enum.GetValues(typeof(GraphicsLevel));

        private void SetUpDropdowns()
        {
            // Option keys join a prefix with the enum name, such as ScreenModePrefix followed by
            // FullScreenWindow, and are localized in SetUp. A stored value missing from the array
            // gives IndexOf -1.
            SetUp(screenModeDropdown, ScreenModes.Select(m => Texts.UI.OptionsPopupTexts.ScreenModePrefix + m), Array.IndexOf(ScreenModes, ClientPrefsService.ScreenMode.Value));
            SetUp(graphicsLevelDropdown, GraphicsLevels.Select(l => Texts.UI.OptionsPopupTexts.GraphicsLevelPrefix + l), Array.IndexOf(GraphicsLevels, ClientPrefsService.GraphicsLevel.Value));
            // VSync has three options, for stored values 0 to 2. Camp mode has five, for 0 to 4.
            SetUp(vSyncDropdown, new[] { Texts.UI.OptionsPopupTexts.Vsync_0, Texts.UI.OptionsPopupTexts.Vsync_1, Texts.UI.OptionsPopupTexts.Vsync_2 }, ClientPrefsService.VSync.Value);
            SetUp(campModeDropdown, new[]
            {
                Texts.UI.OptionsPopupTexts.CampMode_0, Texts.UI.OptionsPopupTexts.CampMode_1, Texts.UI.OptionsPopupTexts.CampMode_2,
                Texts.UI.OptionsPopupTexts.CampMode_3, Texts.UI.OptionsPopupTexts.CampMode_4
            }, ClientPrefsService.DefaultCampMode.Value);
        }

        private void SetUp(TMP_Dropdown dropdown, IEnumerable<string> keys, int value)
        {
            dropdown.ClearOptions();
            // Keys are localized on each setup, so the option texts follow the current language.
            dropdown.AddOptions(keys.Select(k => new TMP_Dropdown.OptionData(GetText(k))).ToList());
            dropdown.SetValueWithoutNotify(value);
        }

        // The texts reload and the scene with them, so the choice is saved at once.
        private async UniTaskVoid OnLanguagePicked(int index)
        {
            // Languages flagged isCommunity get their own header and description in the
            // confirmation.
            var language = TextsService.GetLanguage(index);
            var confirmed = language.isCommunity
                ? await GetDecisionPopup().Show(GetText(Texts.UI.OptionsPopupTexts.ChangeLanguagePopupCommunityHeader), GetText(Texts.UI.OptionsPopupTexts.ChangeLanguagePopupCommunityDesc))
                : await GetDecisionPopup().Show(GetText(Texts.UI.OptionsPopupTexts.ChangeLanguagePopupHeader), GetText(Texts.UI.OptionsPopupTexts.ChangeLanguagePopupDesc));

            if (!confirmed)
            {
                // On refusal, the dropdown is rebuilt so it shows the current language again
                // instead of the refused pick.
                SetUpLanguages();
                return;
            }

            ClientPrefsService.Language.Value = language.code;
            ClientPrefsService.Save();
        }

        private async UniTaskVoid SkipTutorial()
        {
            // Nothing happens unless the player confirms.
            if (!await GetDecisionPopup().Show(GetText(Texts.UI.OptionsPopupTexts.SkipTutorialPopupHeader), GetText(Texts.UI.OptionsPopupTexts.SkipTutorialPopupDesc)))
                return;

            TutorialService.SkipTutorial();
            // Hidden once skipped, so the skip cannot be asked for again while the popup stays
            // open.
            skipTutorialButton.SetActive(false);
        }

        private void SetUpFuels()
        {
            var index = 0;
            // Only goods with canBeBurned get a toggle, in Settings.Goods order. Leftover toggles
            // are hidden.
            foreach (var good in Settings.Goods.Where(g => g.canBeBurned))
                this.GetOrCreate(fuelToggles, index++).SetUp(good);
            this.HideRest(fuelToggles, index);
        }

        /// <summary>
        /// The button callback is a plain action, so this starts the async reset and lets it run on
        /// its own.
        /// </summary>
        private void ResetPrefs() => ResetPrefsAsync().Forget();

        private async UniTaskVoid ResetPrefsAsync()
        {
            if (!await GetDecisionPopup().Show(GetText(Texts.UI.OptionsPopupTexts.ResetPopupHeader), GetText(Texts.UI.OptionsPopupTexts.ResetPopupDesc)))
                return;

            // A language reset reloads the scene before the popup closes, so the reset is saved at once.
            ClientPrefsService.Reset();
            ClientPrefsService.Save();
        }

        protected override GameObject GetMainParent() => content.gameObject;
    }
}
