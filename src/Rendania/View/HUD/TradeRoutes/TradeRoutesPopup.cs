/*
 * Opens on the blackboard's trade routes request, whose value says whether to play the show
 * animation, and rebuilds its slots from StateService.Trade. Once the game is ready, it also
 * rebuilds after an offer is accepted or extended or a route is collected, but only while shown; a
 * hidden popup rebuilds on its next show anyway. Closing is announced on TradeRoutesPopupClosed.
 */
using System.Collections.Generic;
using Rendania.View.Popups;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.TradeRoutes
{
    // The trade towns with their offers (a route is started by accepting one, a town's offers are extended for the
    // trade currency) and the routes on their way, collected once they arrive.
    public class TradeRoutesPopup : Popup
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private TMP_Text slotsText;
        [SerializeField] private List<TradeTownSlot> townsSlots;
        [SerializeField] private List<TradeRouteSlot> routesSlots;

        protected override void Start()
        {
            base.Start();
            closeButton.AddCallback(Hide);
            GameBlackboardService.TradeRoutesPopupRequested.Subscribe(Show).AddTo(this);
            CallWhenGameReady(PrepareForRoutes);
        }

        private void PrepareForRoutes()
        {
            TradeRoutesService.OnOfferAccepted.Where(_ => IsShown()).Subscribe(_ => SetUpSlots()).AddTo(this);
            TradeRoutesService.OnOfferExtended.Where(_ => IsShown()).Subscribe(_ => SetUpSlots()).AddTo(this);
            TradeRoutesService.OnRouteCollected.Where(_ => IsShown()).Subscribe(_ => SetUpSlots()).AddTo(this);
        }

        private void Show(bool playShowAnim)
        {
            SetUpSlots();
            AnimateShow(playShowAnim);
        }

        private void SetUpSlots()
        {
            var index = 0;
            foreach (var town in StateService.Trade.tradeTowns)
                townsSlots.GetOrCreate(index++).SetUp(town);
            // Towns and routes have separate slot lists, so index restarts at 0 for routes. Each
            // list hides whatever lies past its own count.
            townsSlots.HideRest(index);

            index = 0;
            foreach (var route in StateService.Trade.routes)
                routesSlots.GetOrCreate(index++).SetUp(route);
            routesSlots.HideRest(index);

            slotsText.text = TradeRoutesService.GetSlotsLeft().ToString();
        }

        public override void Hide()
        {
            base.Hide();
            // Sent after the base hide. The popup button clears its open flag on this, so without
            // it the button could never request the popup again.
            GameBlackboardService.TradeRoutesPopupClosed.OnNext(Unit.Default);
        }

        protected override GameObject GetMainParent() => content.gameObject;
    }
}
