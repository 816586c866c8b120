/*
 * Fills the shared texts from the model and leaves the frame colour, the perk slot and any extra
 * texts to subclasses. Show calls them in that order before the animation.
 */
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.SeasonConditions {

    /// <summary>
    /// A conditional seasonal effect: the effect it gives (as a perk slot), when it comes and what it does.
    /// </summary>
    public abstract class BaseSeasonConditionalEffectTooltip : Tooltip {

        [SerializeField] protected EffectSlot perkSlot;
        [SerializeField] Image frame;
        [SerializeField] TMP_Text nameText;
        [SerializeField] TMP_Text descText;
        [SerializeField] TMP_Text seasonText;
        [SerializeField] TMP_Text hostilityText;

        protected ConditionalSeasonalEffectModel model;

        public void Show(RectTransform target, ConditionalSeasonalEffectModel model, TooltipSettings settings = null) {
            // Stored first, because the abstract steps called below read this protected field
            // rather than taking the model as an argument.
            this.model = model;

            nameText.SetText(model.DisplayName);
            descText.SetText(model.Description);
            seasonText.text = GetText(Texts.UI.SeasonConditionalEffectTooltipTexts.SeasonText, model.season.Localize());
            hostilityText.text = GetText(Texts.UI.SeasonConditionalEffectTooltipTexts.HostilityText, model.hostilityLevel);
            frame.color = GetFrameColor();
            SetUpPerkSlot();
            OnSetUp();

            AnimateShow(target, settings);
        }

        /// <summary>
        /// Runs after the shared texts and the perk slot are set and just before the show
        /// animation, for texts only a subclass fills.
        /// </summary>
        protected abstract void OnSetUp();

        protected abstract void SetUpPerkSlot();

        protected abstract Color GetFrameColor();
    }

}
