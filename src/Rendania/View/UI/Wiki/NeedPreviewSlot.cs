/*
 * Shows a need's icon and, while the pointer is over it, the shared model tooltip with the need's
 * name, category, description and icon. Exit and disable both go through HideTooltip, which acts
 * only if this slot opened the tooltip.
 */
using Rendania.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.UI.Wiki
{
    /// <summary>
    /// A need of a race in the wiki: its icon, with the need's tooltip on hover.
    /// </summary>
    public class NeedPreviewSlot : MB, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] Image icon;

        NeedModel need;
        /// <summary>
        /// Set on enter and cleared on hide, so only this slot's own tooltip is hidden.
        /// </summary>
        bool showingTooltip;

        public void SetUp(NeedModel need)
        {
            this.need = need;
            icon.sprite = need.presentation.GetIcon();
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            showingTooltip = true;
            GetTooltip()?.Show(RectTransform, need.DisplayName, need.category.displayName.Text, need.Description,
                need.presentation.GetIcon());
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData) => HideTooltip();

        /// <summary>
        /// Disabling while hovered would otherwise leave the tooltip up, as no exit event follows.
        /// </summary>
        void OnDisable() => HideTooltip();

        void HideTooltip()
        {
            if (!showingTooltip)
                return;

            showingTooltip = false;
            GetTooltip()?.Hide(RectTransform);
        }

        /// <summary>
        /// A null tooltip makes show and hide do nothing.
        /// </summary>
        ModelTooltip GetTooltip() => TooltipsService.Get<ModelTooltip>();
    }
}
