/*
 * Draws one conditional seasonal effect and shows the given tooltip while the pointer is over the
 * trigger. SetUp decides activity once per call: the effect counts as active only when
 * SeasonEffectsService says it is reached and the calendar is in the effect's season. Active
 * effects keep the default icon material and take activeScale; others get the dark greyscale
 * material and scale 1.
 */
using Rendania.Model;
using Rendania.View.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.SeasonConditions {

    /// <summary>
    /// A conditional seasonal effect of the settlement, bigger while it is active.
    /// </summary>
    public class SeasonConditionalEffectSlot : GameMB, ISlot {

        [SerializeField] Image icon;
        [SerializeField] Image frame;
        [SerializeField] Image seasonIcon;
        [SerializeField] TMP_Text levelText;
        [SerializeField] TooltipTrigger tooltipTrigger;
        /// <summary>
        /// With the default 1.5, an active slot is drawn half again as large on every axis.
        /// </summary>
        [SerializeField] float activeScale = 1.5f;

        ConditionalSeasonalEffectModel model;
        SeasonConditionalEffectTooltip tooltip;

        void Start() {
            tooltipTrigger.AddCallbacks(ShowTooltip, HideTooltip);
        }

        public void SetUp(ConditionalSeasonalEffectModel model, SeasonConditionalEffectTooltip tooltip) {
            this.model = model;
            this.tooltip = tooltip;

            var isActive = SeasonEffectsService.IsReached(model) && CalendarService.Season == model.season;
            icon.sprite = model.Icon;
            // Null makes the Image fall back to its default material, so an active icon shows in
            // full colour.
            icon.material = isActive ? null : MB.Prefabs.UIDarkGreyscaleMaterial;
            frame.color = model.isPositive ? Colors.LightGreen : Colors.LightRed;
            seasonIcon.sprite = MB.Prefabs.GetIconFor(model.season);
            levelText.text = model.hostilityLevel.ToString();
            var scale = isActive ? activeScale : 1f;
            transform.localScale = new Vector3(scale, scale, scale);

            SetAsLast();
            SetActive(true);
        }

        void ShowTooltip() {
            tooltip.Show(RectTransform, model);
        }

        void HideTooltip() {
            tooltip.Hide(RectTransform);
        }
    }

}
