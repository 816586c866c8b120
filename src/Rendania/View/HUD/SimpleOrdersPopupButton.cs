/*
 * Orders popup button with no animation or visibility changes. It polls every update and is
 * interactable only once any order has started, and a click requests the popup with false as the
 * payload.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class SimpleOrdersPopupButton : GameMB
    {
        [SerializeField]
        Button button = default;

        void Start()
        {
            StartButton();
            SetUpUpdate(SelfUpdate);
        }

        void StartButton()
        {
            button.onClick.AddListener(ShowPopup);
        }

        void SelfUpdate()
        {
            button.interactable = OrdersService.WasAnyOrderStarted();
        }

        void ShowPopup()
        {
            GameBlackboardService.OrdersPopupRequested.OnNext(false);
        }
    }
}
