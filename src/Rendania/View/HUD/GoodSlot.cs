/*
 * Shows a good's icon and amount and, on hover, the shared good tooltip from TooltipsService.
 * showingTooltip records whether this slot opened the tooltip, so exit and disable hide only one
 * that it showed.
 */
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// A good with its amount; shows the good's tooltip on hover.
    /// </summary>
    public class GoodSlot : MB, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Image icon;
        [SerializeField] private TMP_Text counter;

        private GoodModel model;
        private bool showingTooltip;

        public void SetUp(Good good)
        {
            model = Settings.GetGood(good.name);
            icon.sprite = model.icon;
            counter.text = good.amount.ToString();
            SetActive(true);
        }

        public Image GetIcon() => icon;

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            // Before SetUp there is no model, so hovering does nothing.
            if (model == null)
                return;

            showingTooltip = true;
            // An optional TooltipSettingsOverride on the same object supplies the settings;
            // without one, null is passed.
            GetTooltip()?.Show(RectTransform, GetComponent<TooltipSettingsOverride>()?.settings, model);
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData) => HideTooltip();

        /// <summary>
        /// A slot disabled under the pointer gets no exit event, so the tooltip is closed here too.
        /// </summary>
        private void OnDisable() => HideTooltip();

        private void HideTooltip()
        {
            if (!showingTooltip)
                return;

            showingTooltip = false;
            GetTooltip()?.Hide(RectTransform);
        }

        private GoodTooltip GetTooltip() => TooltipsService.Get<GoodTooltip>();
    }
}
