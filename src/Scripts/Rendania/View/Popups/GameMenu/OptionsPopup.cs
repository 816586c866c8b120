using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.View.Popups;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Popups.GameMenu
{
    // The player's settings (ClientPrefsService): a control for each setting the game reads, the language, the fuels
    // allowed by default and the key bindings (KeyBindingsPanel sets itself up). Saved when the popup closes.
    public class OptionsPopup : Popup
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private Button resetButton;
        [SerializeField] private TMP_Dropdown languageDropdown;
        [SerializeField] private ToggleButton tutorialToggle;
        [SerializeField] private List<AllowedFuelToggle> fuelToggles;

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

        private Action onClosed;

        protected override void Start()
        {
            base.Start();
            closeButton.AddCallback(Hide);
            resetButton.AddCallback(ResetPrefs);
            languageDropdown.onValueChanged.AddListener(OnLanguagePicked);
            BindSliders();
            ClientPrefsService.OnPrefsReset.Subscribe(_ => SetUpControls()).AddTo(this);
        }

        public void Show(Action onClosed) => Show(onClosed, false);

        public void Show(Action onClosed, bool canChangeTutorial)
        {
            this.onClosed = onClosed;
            tutorialToggle.SetActive(canChangeTutorial);
            SetUpControls();
            AnimateShow();
        }

        public override void Hide()
        {
            base.Hide();
            ClientPrefsService.Save();
            onClosed?.Invoke();
            onClosed = null;
        }

        private void SetUpControls()
        {
            SetUpLanguages();
            SetUpFuels();
            SetUpSliders();
            SetUp(tutorialToggle, ClientPrefsService.TutorialEnabled);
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

        private void SetUp(ToggleButton toggle, ReactiveProperty<bool> pref) => toggle.SetUp(pref.Value, isOn => pref.Value = isOn);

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
            foreach (var (slider, pref) in Sliders())
                slider.onValueChanged.AddListener(value => pref.Value = value);
        }

        private void SetUpSliders()
        {
            foreach (var (slider, pref) in Sliders())
                slider.SetValueWithoutNotify(pref.Value);
        }

        private void SetUpLanguages()
        {
            var languages = TextsService.GetSupportedLanguages();
            languageDropdown.ClearOptions();
            languageDropdown.AddOptions(languages.Select(l => new TMP_Dropdown.OptionData(TextsService.GetDisplayNameFor(l))).ToList());
            languageDropdown.SetValueWithoutNotify(TextsService.GetIndexOf(ClientPrefsService.Language.Value));
        }

        // The texts reload and the scene with them, so the choice is saved at once.
        private void OnLanguagePicked(int index)
        {
            ClientPrefsService.Language.Value = TextsService.GetSupportedLanguages()[index];
            ClientPrefsService.Save();
        }

        private void SetUpFuels()
        {
            var index = 0;
            foreach (var good in Settings.Goods.Where(g => g.canBeBurned))
                this.GetOrCreate(fuelToggles, index++).SetUp(good);
            this.HideRest(fuelToggles, index);
        }

        private void ResetPrefs() => ClientPrefsService.Reset();

        protected override GameObject GetMainParent() => content.gameObject;
    }
}
