/*
 * Progression slot for a meta reward: it shows the reward's icon and name and, while hovered, the
 * shared ModelTooltip with the reward's name, label, description and icon. A flag records whether
 * this slot opened the tooltip, so disabling the slot hides the tooltip only in that case.
 */
using Rendania.Model.Meta;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.HUD.Result
{
    public class MetaRewardProgressionSlot : ProgressionSlot, IPointerEnterHandler, IPointerExitHandler
    {
        private MetaRewardModel model;
        private bool showingTooltip;

        public void Show(MetaRewardModel model)
        {
            // Kept so the hover tooltip can read the reward's texts later.
            this.model = model;
            Show(model.Icon, model.DisplayName);
        }


        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            ShowTooltip();
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            HideTooltip();
        }


        private void ShowTooltip()
        {
            showingTooltip = true;
            // If Get returns null, the ?. skips the call and nothing is shown, but the flag is
            // still set.
            GetTooltip()?.Show(RectTransform, model.DisplayName, model.label.ToString(), model.Description, model.Icon);
        }

        private void HideTooltip()
        {
            GetTooltip()?.Hide(RectTransform);
            showingTooltip = false;
        }

        private ModelTooltip GetTooltip() => TooltipsService.Get<ModelTooltip>();

        private void TryHidingTooltip()
        {
            if (showingTooltip) HideTooltip();
        }

        /// <summary>
        /// Hides a tooltip left open if the slot is disabled while still under the pointer.
        /// </summary>
        private void OnDisable()
        {
            TryHidingTooltip();
        }
    }
}
