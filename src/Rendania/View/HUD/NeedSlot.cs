/*
 * Icon slot for a need that shows the shared model tooltip while the pointer is over it. SetUp
 * stores the model, sets the icon and activates the slot. Pointer enter and exit show and hide the
 * tooltip through the tooltip service. showingTooltip lets OnDisable hide the tooltip only if this
 * slot opened it, so a slot disabled under the cursor does not leave it up.
 */
using Rendania.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class NeedSlot : GameMB, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        Image icon = default;

        NeedModel need;
        bool showingTooltip;

        public void SetUp(NeedModel need)
        {
            this.need = need;
            SetUpIcon();
            SetActive(true);
        }

        void SetUpIcon()
        {
            icon.sprite = need.presentation.GetIcon();
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            ShowTooltip();
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            HideTooltip();
        }

        void ShowTooltip()
        {
            showingTooltip = true;
            // The null-conditional skips the call when the service returns no ModelTooltip, but
            // showingTooltip is still set.
            GetTooltip()?.Show(RectTransform, need.DisplayName, need.category.displayName.Text, need.Description,
                need.presentation.GetIcon());
        }

        void HideTooltip()
        {
            GetTooltip()?.Hide(RectTransform);
            showingTooltip = false;
        }

        ModelTooltip GetTooltip() => TooltipsService.Get<ModelTooltip>();

        void TryHidingTooltip()
        {
            if (showingTooltip)
            {
                HideTooltip();
            }
        }

        void OnDisable()
        {
            TryHidingTooltip();
        }

        void EditorSetUp()
        {
            this.EnsureComponent(icon, out icon, "Icon");
        }
    }
}
