using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rendania.View.HUD
{
    /// <summary>
    /// Shows the simple tooltip over this element while the pointer is on it,
    /// with the texts given by its owner at the moment of showing.
    /// </summary>
    public class SimpleTooltipRemoteTrigger : MB, IPointerEnterHandler, IPointerExitHandler
    {
        private Func<string> header;
        private Func<string> desc;
        private bool showing;

        /// <summary>
        /// With no header function, the header passed on is null.
        /// </summary>
        public void SetUp(Func<string> desc) => SetUp(null, desc);

        public void SetUp(Func<string> header, Func<string> desc)
        {
            this.header = header;
            this.desc = desc;
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            // Nothing shows while disabled or without a desc. The texts are read on enter, so they
            // are current at that moment.
            if (!enabled || desc == null)
                return;

            // showing records that this trigger opened the tooltip, so exit and disable hide only
            // what it showed.
            showing = true;
            GetTooltip()?.Show(RectTransform, header?.Invoke(), desc(), GetComponent<TooltipSettingsOverride>()?.settings);
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData) => Hide();

        /// <summary>
        /// Disabling while hovered hides the tooltip, since no exit event follows.
        /// </summary>
        private void OnDisable() => Hide();

        private void Hide()
        {
            if (!showing)
                return;

            showing = false;
            GetTooltip()?.Hide(RectTransform);
        }

        private SimpleTooltip GetTooltip() => TooltipsService.Get<SimpleTooltip>();
    }
}
