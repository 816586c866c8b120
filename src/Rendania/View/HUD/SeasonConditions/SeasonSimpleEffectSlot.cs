/*
 * Small icon for one simple seasonal effect. It shows a frame colored by positivity, the hostility
 * level, and either a season icon or a year icon depending on whether the effect has been reached.
 * SetUp fills everything from the model and moves the slot to the end of its siblings, so slots
 * appear in the order SetUp is called. Hovering shows the tooltip passed to SetUp, and clicking
 * requests the seasonal-effects wiki topic. With showCharging set, the progress overlay is
 * refreshed every frame.
 */
using DG.Tweening;
using Rendania.Model;
using Rendania.View.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.SeasonConditions {

    public class SeasonSimpleEffectSlot : GameMB, ISlot {

        [SerializeField] Image icon;
        [SerializeField] Image frame;
        [SerializeField] Image seasonIcon;
        [SerializeField] Image progressBar;
        [SerializeField] Button button;
        [SerializeField] TMP_Text levelText;
        [SerializeField] GameObject yearIconParent;
        [SerializeField] GameObject seasonIconParent;
        [SerializeField] TooltipTrigger tooltipTrigger;

        /// <summary>
        /// Uniform scale applied while the effect is active. For example, 1.5 gives localScale
        /// (1.5, 1.5, 1.5); an inactive slot stays at 1.
        /// </summary>
        [SerializeField] float activeScale = 1.5f;
        [Header("Manual Refs")]
        [SerializeField] bool showCharging;
        [SerializeField] Sprite positiveFrame;
        [SerializeField] Sprite negativeFrame;

        SimpleSeasonalEffectModel model;
        SeasonSimpleEffectTooltip tooltip;

        void Start() {
            StartTooltipTrigger();
            StartButton();
        }

        void StartTooltipTrigger() {
            tooltipTrigger.OnPointerEnter.Subscribe(ShowTooltip);
            tooltipTrigger.OnPointerExit.Subscribe(HideTooltip);
        }

        void StartButton() {
            button.AddCallback(OnClick);
        }

        public void SetUp(SimpleSeasonalEffectModel model, SeasonSimpleEffectTooltip tooltip) {
            this.model = model;
            this.tooltip = tooltip;

            SetUpIcon();
            SetUpFrame();
            SetUpScale();
            SetUpSeasonIcon();

            SetAsLast();
            SetActive(true);
        }

        void SetUpIcon() {
            icon.sprite = model.effect.GetIcon();
            // A null material gives an active effect the default UI rendering, while an inactive
            // effect gets the dark greyscale material.
            icon.material = IsEffectActive() ? null : MB.Prefabs.UIDarkGreyscaleMaterial;
        }

        void SetUpFrame() {
            frame.sprite = GetFrameSprite();
            frame.color = GetFrameColor();
            // The progress overlay is tinted with the frame's color through SetWithoutAlpha.
            progressBar.SetWithoutAlpha(GetFrameColor());
        }

        void SetUpScale() {
            var scale = IsEffectActive() ? activeScale : 1f;
            transform.localScale = new Vector3(scale, scale, scale);
        }

        void SetUpSeasonIcon() {
            var isReached = SeasonEffectsService.IsReached(model);
            levelText.text = model.hostilityLevel.ToString();
            seasonIcon.sprite = MB.Prefabs.GetIconFor(model.season);
            // Exactly one of the two icons is visible: the year icon until the effect is reached,
            // and the season icon after that.
            yearIconParent.SetActive(!isReached);
            seasonIconParent.SetActive(isReached);
        }

        void ShowTooltip() {
            tooltip.Show(RectTransform, model);
        }

        void HideTooltip() {
            tooltip.Hide(RectTransform);
        }

        Sprite GetFrameSprite() {
            return model.effect.isPositive ? positiveFrame : negativeFrame;
        }

        Color GetFrameColor() {
            return model.effect.isPositive ? Colors.LightGreen : Colors.LightRed;
        }

        bool IsEffectActive() {
            return SeasonEffectsService.IsReached(model) && CalendarService.Season == model.season;
        }

        void OnClick() {
            MB.BlackboardService.WikiTopicRequested.OnNext(MB.Settings.seasonEffectsTopic);
        }

        void Update() {
            // The null check covers frames that run before the first SetUp.
            if (showCharging && model != null) {
                UpdateProgress();
            }
        }

        void UpdateProgress() {
            progressBar.enabled = SeasonEffectsService.IsCharging(model.Name);
            // The fill shrinks as activation progresses. For example, a progress of 0.25 leaves
            // the bar 0.75 full.
            progressBar.fillAmount = 1f - SeasonEffectsService.GetActivationProgress(model.Name);
        }

        void EditorSetUp() {
            EnsureComponent(button, out button);
            EnsureComponent(tooltipTrigger, out tooltipTrigger);
            EnsureComponent(icon, out icon, "Icon");
            EnsureComponent(frame, out frame, "Frame");
            EnsureComponent(progressBar, out progressBar, "Icon/Progress");
            EnsureComponent(yearIconParent, out yearIconParent, "YearIcon");
            EnsureComponent(seasonIconParent, out seasonIconParent, "SeasonIcon");
            EnsureComponent(seasonIcon, out seasonIcon, "SeasonIcon/Icon");
            EnsureComponent(levelText, out levelText, "LevelIcon/Text");
        }

    }

}
