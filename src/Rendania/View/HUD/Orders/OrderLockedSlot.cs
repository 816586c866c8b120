/*
 * Shows an order that has not started. It draws a countdown to the order's start time with a
 * progress bar, or, when the model names an order to unlock after, a locked panel instead. Show
 * stores the data, draws the timer once and then picks the panel.
 */
using Rendania.Model.Orders;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.Orders
{
    public class OrderLockedSlot : GameMB
    {
        [SerializeField] private TMP_Text timer;
        [SerializeField] private GameObject timerContent;
        [SerializeField] private GameObject lockedContent;
        [SerializeField] private Image progressBar;

        private OrderState state;
        private OrderModel model;


        public void Show(OrderState state, OrderModel model)
        {
            this.state = state;
            this.model = model;

            Update();
            SetUpTextsParent();

            SetActive(true);
        }


        private void Update()
        {
            UpdateTimer();
        }

        private void UpdateTimer()
        {
            float elapsed = state.startTime - GameTime;
            // The text shows startTime minus the current game time, so a start at 100 seen at 40
            // shows 60 seconds, and the bar uses the same difference.
            timer.text = RichTextService.GetMinSecTimer(state.startTime - GameTime);
            progressBar.fillAmount = elapsed / 3600f;
        }

        private void SetUpTextsParent()
        {
            timerContent.SetActive(!IsLockedByOtherOrder());
            lockedContent.SetActive(IsLockedByOtherOrder());
        }

        private bool IsLockedByOtherOrder()
        {
            // A null model, which OrderSlot passes for an order without one, falls back to the
            // timer panel.
            return model != null && model.unlockAfter != null;
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(timer, out timer, "Timer");
            EnsureComponent(timerContent, out timerContent, "TimerContent");
            EnsureComponent(lockedContent, out lockedContent, "LockedContent");
            this.EnsureComponent(progressBar, out progressBar, "ProgressBar");
        }
    }
}
