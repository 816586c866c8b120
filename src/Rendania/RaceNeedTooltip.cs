/*
 * Shows a need's name, description and icon for a race, along with the averaged, rounded resolve
 * impact of the need's effect for that race. It also remembers which need it is showing. Because
 * Hide takes a need, a late hide request from another element cannot close the tooltip after it
 * has moved on to a different need.
 */
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania
{
    /// <summary>
    /// A need of a race: what it is and how it affects the resolve of that race.
    /// </summary>
    public class RaceNeedTooltip : Tooltip
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text descText;
        [SerializeField] private TMP_Text impactText;
        [SerializeField] private Image icon;

        private NeedModel need;

        public void Show(RectTransform target, RaceModel race, NeedModel need)
        {
            this.need = need;

            nameText.text = need.DisplayName;
            descText.text = need.Description;
            icon.sprite = need.presentation.GetIcon();
            impactText.text = RichTextService.GetFormatedCounter(
                ResolveService.GetRoundedAverageResolveImpact(race.Name, need.effect), false);
            AnimateShow(target);
        }

        public void Hide(NeedModel need)
        {
            if (this.need != need)
                return;

            // Cleared before hiding, so a second Hide with the same need does nothing.
            this.need = null;
            ForceHide();
        }
    }
}
