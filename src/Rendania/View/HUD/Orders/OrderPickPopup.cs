/*
 * Lets the player choose among an order's options. Start wires the hide button and subscribes to
 * pick requests. A request whose order has more than one pick opens the popup, one with exactly
 * one pick is resolved at once without showing anything, and one with zero picks does nothing.
 * Picking a slot reports the choice to OrdersService and hides the popup, and every Hide raises
 * OrderPickPopupClosed, which OrderSlot uses to restart its particles.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model.Orders;
using Rendania.View.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.Orders
{
    public class OrderPickPopup : Popup
    {
        [Header("SETTINGS")]
        [SerializeField] private float defaultDialogueRight = 175;
        [SerializeField] private float withPollDialogueRight = 350;

        [SerializeField] private Button hideButton;
        [SerializeField] private RectTransform dialogueRect;
        [SerializeField] private SimpleHorizontalResizer resizer;
        [SerializeField] private OrdersPollPanel pollPanel;
        [SerializeField] private List<OrderPickSlot> slots;

        private OrderState order;


        protected override void Start()
        {
            base.Start();
            StartButtons();
            PrepareToShow();
        }

        private void StartButtons()
        {
            hideButton
                .OnClickAsObservable()
                .Subscribe(_ => Hide())
                .AddTo(this);
        }


        public void PrepareToShow()
        {
            GameBlackboardService.OrderPickPopupRequested
                .Where(state => OrdersService.GetPicksFor(state).Count > 1)
                .Subscribe(Show)
                .AddTo(this);

            GameBlackboardService.OrderPickPopupRequested
                .Where(state => OrdersService.GetPicksFor(state).Count == 1)
                .Subscribe(PickFirst)
                .AddTo(this);
        }

        private void Show(OrderState order)
        {
            this.order = order;
            SetUpSlots();
            SetUpPollPanel();
            AnimateShow();
        }

        private void SetUpPollPanel()
        {
            pollPanel.SetUp();
            // The dialogue takes the wider right inset when the poll panel is still active after
            // its SetUp, and the default inset otherwise.
            dialogueRect.SetRight(pollPanel.ActiveSelf ? withPollDialogueRight : defaultDialogueRight);
        }


        private void SetUpSlots()
        {
            int index = 0;
            foreach (var pick in OrdersService.GetPicksFor(order))
            {
                // Each slot reads index before index++ increments it, so slots get 0, 1, 2 in
                // turn. The final count then sizes the resizer and hides leftover slots.
                slots.GetOrCreate(index).SetUp(pick, index++, OnPicked);
            }

            resizer.Resize(index);
            slots.HideRest(index);
        }


        protected override GameObject GetMainParent()
        {
            return content.gameObject;
        }


        private void OnPicked(OrderPickState pick)
        {
            OrdersService.OrderPicked(order, pick);
            Hide();
        }

        private void PickFirst(OrderState order)
        {
            // This runs only for single-pick orders. It takes the first entry of order.picks
            // directly and does not call Hide, so no closed event is raised.
            OrdersService.OrderPicked(order, order.picks.First());
        }


        public override void Hide()
        {
            base.Hide();
            // The closed event fires after base.Hide on every close that goes through this method,
            // including the hide button and a pick.
            GameBlackboardService.OrderPickPopupClosed.OnNext(Unit.Default);
        }


        protected override void EditorSetUp()
        {
            base.EditorSetUp();

            this.EnsureComponent(pollPanel, out pollPanel, "Content/PollPanel");
            this.EnsureComponent(hideButton, out hideButton, "Content/HideButton");
            this.EnsureComponent(dialogueRect, out dialogueRect, "Content/Dialogue");
            this.EnsureComponent(resizer, out resizer, "Content");
            this.EnsureArray(slots, out slots);
        }
    }
}
