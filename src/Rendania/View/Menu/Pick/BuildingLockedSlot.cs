/*
 * Slot that shows a building's icon and displays the model tooltip on hover. SetUp stores the
 * model and activates the slot. Pointer enter shows the name, category name, description and icon
 * anchored to this slot, and pointer exit hides the tooltip.
 */
using Rendania.Buildings;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.Menu.Pick
{
    public class BuildingLockedSlot : MB, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Image icon;

        BuildingModel model;

        public void SetUp(BuildingModel model)
        {
            this.model = model;
            
            SetUpIcon();
            SetActive(true);
        }

        void SetUpIcon()
        {
            icon.sprite = model.icon;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // The null-conditional call skips the tooltip when the service returns no
            // ModelTooltip.
            GetTooltip()
                ?.Show(RectTransform, model.displayName.Text, model.category.displayName.Text, model.Description,
                    model.icon);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            GetTooltip()?.Hide(RectTransform);
        }

        ModelTooltip GetTooltip()
        {
            return TooltipsService.Get<ModelTooltip>();
        }

        void EditorSetUp()
        {
            this.EnsureComponent(icon, out icon, "Icon");
        }
    }
}
