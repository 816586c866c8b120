using Rendania.Model.Orders;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// An order waiting for one of its variants to be picked; the button opens the pick popup.
    /// </summary>
    public class OrderToPickSlot : GameMB
    {
        [SerializeField] private Button button;

        private OrderState state;

        private void Start()
        {
            // The click sends the state from the last Show.
            button.onClick.AddListener(RequestPick);
        }

        public void Show(OrderState state)
        {
            this.state = state;
            SetActive(true);
        }

        private void RequestPick() => GameBlackboardService.OrderPickPopupRequested.OnNext(state);
    }
}
