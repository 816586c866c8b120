/*
 * Lists all orders from OrdersService in slots when requested, and announces opening and closing
 * on the blackboard. While the popup is shown, each picked order triggers a refresh of the slots.
 */
using System.Collections.Generic;
using Rendania.View.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.Orders
{
    // The settlement's orders, one slot each: waiting for their time, to pick, active (deliver, track), completed or
    // failed; a pick made from it shows at once.
    public class OrdersPopup : Popup
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private List<OrderSlot> slots;

        protected override void Start()
        {
            base.Start();
            closeButton.AddCallback(Hide);
            GameBlackboardService.OrdersPopupRequested.Subscribe(Show).AddTo(this);
            // The subscription waits for game ready before touching OrdersService. The IsShown
            // filter skips refreshes while the popup is closed, since Show rebuilds the slots
            // anyway.
            CallWhenGameReady(() => OrdersService.OnOrderPicked.Where(_ => IsShown()).Subscribe(_ => SetUpSlots()).AddTo(this));
        }

        private void Show(bool playShowAnim)
        {
            SetUpSlots();
            AnimateShow(playShowAnim);
            // Raised after the slots are filled and the animation has begun.
            GameBlackboardService.OrdersPopupOpened.OnNext(Unit.Default);
        }

        private void SetUpSlots()
        {
            var index = 0;
            foreach (var order in OrdersService.Orders)
                slots.GetOrCreate(index++).SetUp(order);
            slots.HideRest(index);
        }

        public override void Hide()
        {
            base.Hide();
            // Every close that goes through Hide raises the closed event after the base hide.
            GameBlackboardService.OrdersPopupClosed.OnNext(Unit.Default);
        }

        protected override GameObject GetMainParent() => content.gameObject;
    }
}
