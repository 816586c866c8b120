/*
 * Tooltips for seasonal effects. SeasonSimpleEffectTooltip fills the icon, name, description,
 * season, hostility level and an optional footnote from a SimpleSeasonalEffectModel. It tints the
 * icon frame green or red by positivity only while the effect is both reached and tied to the
 * current season; otherwise the frame uses defaultSeasonColor. IsEffectActive and IsReached are
 * virtual, which lets StaticSeasonSimpleEffectTooltip report the effect as never active.
 * StaticSeasonConditionalEffectTooltip colors its frame by positivity alone.
 */
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.View.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace Rendania.View.HUD.SeasonConditions {

    public class SeasonSimpleEffectTooltip : Tooltip {

        [SerializeField] Image icon;
        [SerializeField] Image frame;
        [SerializeField] Image seasonIcon;
        [SerializeField] TMP_Text labelText;
        [SerializeField] TMP_Text nameText;
        [SerializeField] TMP_Text seasonText;
        [SerializeField] TMP_Text hostilityText;
        [SerializeField] TMP_Text descText;
        [SerializeField] GameObject footnoteParent;
        
        /// <summary>
        /// Read on every Show to turn the footnote row on or off.
        /// </summary>
        [Header("Settings")]
        [SerializeField] bool showFootnote = true;

        /// <summary>
        /// Frame color used whenever IsEffectActive returns false.
        /// </summary>
        [Header("Settings")] [SerializeField]
        Color defaultSeasonColor = new Color(0.80f, 0.72f, 0.55f, 1f);

        SimpleSeasonalEffectModel model;

        public void Show(RectTransform target, SimpleSeasonalEffectModel model, TooltipSettings settings = null) {
            // The model is stored before the setup calls because each of them reads it from the
            // field.
            this.model = model;

            SetUpIcon();
            SetUpSeasonText();
            SetUpSeasonIcon();
            SetUpStaticTexts();
            SetUpFootnote();

            AnimateShow(target, settings);
        }

        void SetUpSeasonText() {
            seasonText.text = GetText("WorldUI_SeasonConditionalEffectTooltip_Season",
                model.season.Localize());
            // The hostility level is passed as the format argument of the localized hostility
            // line.
            hostilityText.text = GetText("WorldUI_SeasonConditionalEffectTooltip_Hostility",
                model.hostilityLevel);
        }

        void SetUpSeasonIcon() {
            seasonIcon.sprite = MB.Prefabs.GetIconFor(model.season);
        }

        void SetUpIcon() {
            icon.sprite = model.effect.GetIcon();
            frame.color = IsEffectActive() ? GetActiveColor() : defaultSeasonColor;
        }

        void SetUpStaticTexts() {
            nameText.SetText(model.effect.DisplayName);
            descText.SetText(model.effect.Description);
            labelText.SetText((MB.Settings.simpleSeasonEffectsLabel).ToString());
        }

        void SetUpFootnote() {
            footnoteParent.SetActive(showFootnote);
        }

        Color GetActiveColor() {
            return model.effect.isPositive
                ? Colors.LightGreen
                : Colors.LightRed;
        }

        protected virtual bool IsEffectActive() {
            // Both conditions must hold. An effect that has been reached is still shown as
            // inactive while a different season is current.
            return IsReached() && model.season == CalendarService.Season;
        }

        protected virtual bool IsReached() {
            return SeasonEffectsService.IsReached(model);
        }

        protected override void EditorSetUp() {
            base.EditorSetUp();
            EnsureComponent(icon, out icon, "Content/Icon");
            EnsureComponent(frame, out frame, "Content/Icon/Frame");
            EnsureComponent(nameText, out nameText, "Content/Name");
            EnsureComponent(descText, out descText, "Content/Desc");
            EnsureComponent(labelText, out labelText, "Content/Label");
            EnsureComponent(footnoteParent, out footnoteParent, "Content/Footnote");
            EnsureComponent(seasonText, out seasonText, "Content/Condition/SeasonText");
            EnsureComponent(hostilityText, out hostilityText, "Content/Condition/HostilityText");
            EnsureComponent(seasonIcon, out seasonIcon, "Content/Condition/SeasonIcon");
        }

    }

    public class StaticSeasonConditionalEffectTooltip : BaseSeasonConditionalEffectTooltip {

        protected override void OnSetUp() {
        }

        protected override void SetUpPerkSlot() {
            perkSlot.SetUp(model, 0, 0, true);
        }

        /// <summary>
        /// Unlike the simple tooltip, this color ignores the current season and whether the effect
        /// has been reached.
        /// </summary>
        protected override Color GetFrameColor() {
            return model.isPositive
                ? Colors.LightGreen
                : Colors.LightRed;
        }

    }

    public class StaticSeasonSimpleEffectTooltip : SeasonSimpleEffectTooltip {

        protected override bool IsEffectActive() {
            return false;
        }

        /// <summary>
        /// Together with the IsEffectActive override, this keeps the frame in defaultSeasonColor
        /// for every effect.
        /// </summary>
        protected override bool IsReached() {
            return false;
        }

    }
}
