/*
 * Asks the player to confirm an assault on a trader. It listens on the game blackboard for assault
 * requests, shows the requested trader's icon and keeps the request's callback. Confirm runs that
 * callback and closes the popup, while cancel only closes it.
 */
using Rendania.Model;
using Rendania.Model.Trade;
using Rendania.Services;
using Rendania.View.HUD;
using Rendania.View.Popups;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI.Trade
{
    public class TraderAssaultPopup : Popup
    {
        [SerializeField] private Image icon = default;

        [SerializeField] private Button confirmButton = default;
        [SerializeField] private Button cancelButton = default;

        /// <summary>
        /// Replaced on each Show by the latest request's callback. Confirm invokes whichever was
        /// stored last.
        /// </summary>
        private Action onAssaultPicked;

        protected override void Start()
        {
            StartButtons();
            PrepareForEvents();

            base.Start();
        }

        private void PrepareForEvents()
        {
            // AddTo ties the subscription to this component, so it is disposed when the component
            // is destroyed.
            GameMB.GameBlackboardService.TraderAssaultPopupRequested.Subscribe(Show).AddTo(this);
        }

        private void StartButtons()
        {
            confirmButton.OnClickAsObservable().Subscribe(_ => Confirm()).AddTo(this);
            cancelButton.OnClickAsObservable().Subscribe(_ => Hide()).AddTo(this);
        }

        private void Show(TraderAssaultRequest request)
        {
            onAssaultPicked = request.onAssaultPicked;

            SetUpTrader(request.trader);
            AnimateShow();
        }

        private void SetUpTrader(TraderModel trader)
        {
            icon.sprite = trader.icon;
        }

        private void Confirm()
        {
            // The callback runs before Hide. In TraderPanel it assaults the trader, posts the
            // result popup request and closes the trade window, all while this popup is still
            // open.
            onAssaultPicked.Invoke();

            Hide();
        }

        protected override GameObject GetMainParent()
        {
            return content.gameObject;
        }

        protected override void EditorSetUp()
        {
            this.EnsureComponent(icon, out icon, "Content/Icon");
            this.EnsureComponent(confirmButton, out confirmButton, "Content/ConfirmButton");
            this.EnsureComponent(cancelButton, out cancelButton, "Content/CancelButton");

            base.EditorSetUp();
        }
    }
}
