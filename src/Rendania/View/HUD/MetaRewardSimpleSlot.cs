/*
 * Shows a meta reward's icon and, on hover, the shared model tooltip with its name, label,
 * description and icon. The showingTooltip flag lets exit and disable hide only a tooltip that
 * this slot opened.
 */
using Rendania.Model.Meta;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// The icon of a meta reward, with the reward's tooltip on hover.
    /// </summary>
    public class MetaRewardSimpleSlot : MB, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Image icon;

        private MetaRewardModel model;
        private bool showingTooltip;

        public void SetUp(MetaRewardModel model)
        {
            this.model = model;
            icon.sprite = model.Icon;
            SetActive(true);
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            showingTooltip = true;
            GetTooltip()?.Show(RectTransform, model.DisplayName, model.label.ToString(), model.Description, model.Icon);
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData) => HideTooltip();

        /// <summary>
        /// A slot disabled under the pointer gets no exit event, so the tooltip is closed here.
        /// </summary>
        private void OnDisable() => HideTooltip();

        private void HideTooltip()
        {
            if (!showingTooltip)
                return;

            showingTooltip = false;
            GetTooltip()?.Hide(RectTransform);
        }

        private ModelTooltip GetTooltip() => TooltipsService.Get<ModelTooltip>();
    }
}
