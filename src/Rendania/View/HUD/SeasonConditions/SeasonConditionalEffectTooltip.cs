/*
 * Fills the base tooltip's steps. It counts villagers for which IsAffectedBy holds and sets the
 * perk slot from the model with zeros. The frame is green or red by isPositive only while the
 * effect is reached and in season, otherwise defaultSeasonColor.
 */
using System.Linq;
using UnityEngine;
using TMPro;

namespace Rendania.View.HUD.SeasonConditions {

    /// <summary>
    /// A conditional seasonal effect of the current settlement, with how many villagers it affects.
    /// </summary>
    public class SeasonConditionalEffectTooltip : BaseSeasonConditionalEffectTooltip {

        [SerializeField] TMP_Text affectedText;
        [SerializeField] Color defaultSeasonColor = new Color(0.80f, 0.72f, 0.55f, 1f);

        protected override void OnSetUp() {
            // Walks every villager each time the tooltip is set up, so the cost grows with the
            // villager count.
            var affected = VillagersService.Villagers.Values.Count(v => v.IsAffectedBy(model));
            affectedText.text = GetText(Texts.UI.SeasonConditionalEffectTooltipTexts.AffectedText, affected);
        }

        protected override void SetUpPerkSlot() {
            perkSlot.SetUp(model, 0, 0, model.isPositive);
        }

        protected override Color GetFrameColor() {
            if (!IsActive())
                return defaultSeasonColor;

            return model.isPositive
                ? Colors.LightGreen
                : Colors.LightRed;
        }

        bool IsActive() {
            return SeasonEffectsService.IsReached(model) && model.season == CalendarService.Season;
        }
    }

}
