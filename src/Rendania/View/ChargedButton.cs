/*
 * A Selectable that adds up unscaled time while a left press that began on it stays down, and
 * shows progress from 0 to 1 on an optional Image fill. When the total reaches chargeTime it emits
 * OnCharged. Releasing the press, leaving the button or firing all reset the charge, so holding on
 * after a charge does not fire again until a new press.
 */
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View
{
    /// <summary>
    /// A button that has to be held down for a while: it reports when it is fully charged.
    /// </summary>
    public class ChargedButton : Selectable
    {
        [SerializeField] private float chargeTime = 1f;
        [SerializeField] private Image fill;

        public Subject<Unit> OnCharged { get; } = new Subject<Unit>();

        private bool isCharging;
        private float charge;

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);

            // The base call runs first, so Selectable's pressed state is kept even when this press
            // does not charge. Other mouse buttons, and presses while the button is inactive or
            // not interactable, leave charging off.
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
                return;

            isCharging = true;
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            ResetCharge();
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            ResetCharge();
        }

        private void Update()
        {
            if (!isCharging)
                return;

            // Unscaled time keeps the charge growing even when the game's timeScale is 0 or
            // slowed.
            charge += Time.unscaledDeltaTime;
            UpdateFill();

            if (charge < chargeTime)
                return;

            // The reset comes before OnNext, so subscribers see an empty fill and charging off.
            // With chargeTime 1 at a steady 60 fps, this fires on about the 60th frame.
            ResetCharge();
            OnCharged.OnNext(Unit.Default);
        }

        private void ResetCharge()
        {
            isCharging = false;
            charge = 0;
            UpdateFill();
        }

        private void UpdateFill()
        {
            if (fill != null)
                fill.fillAmount = chargeTime > 0 ? charge / chargeTime : 0;
        }
    }
}
