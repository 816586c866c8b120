/*
 * Shows one TownOfferState with values taken from TradeRoutesService. The travel time passes
 * through EffectsService before it is formatted as minutes and seconds. The accept button sends
 * the stored offer to the service, and CanAccept re-enables or disables it each frame.
 */
using Rendania.Model.State;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.TradeRoutes
{
    // An offer of a trade town: the goods it asks for, the fuel the route burns, the payment and the travel time.
    public class TownOfferSlot : GameMB
    {
        [SerializeField] private GoodSlot goodSlot;
        [SerializeField] private GoodSlot fuelSlot;
        [SerializeField] private GoodSlot priceSlot;
        [SerializeField] private TMP_Text timeText;
        [SerializeField] private Button acceptButton;

        private TownOfferState offer;

        private void Start()
        {
            acceptButton.AddCallback(() => TradeRoutesService.AcceptOffer(offer));
        }

        public void SetUp(TownOfferState offer)
        {
            this.offer = offer;
            goodSlot.SetUp(TradeRoutesService.GetFullGood(offer));
            fuelSlot.SetUp(TradeRoutesService.GetFullFuel(offer));
            priceSlot.SetUp(TradeRoutesService.GetFullPrice(offer));
            timeText.text = RichTextService.GetMinSecTimer(EffectsService.GetTradeRoutesTravelTime(TradeRoutesService.GetFullTravelTime(offer)));
            // Called at once so the button state is right before the next frame's Update.
            Update();
            SetActive(true);
        }

        private void Update()
        {
            // Frames before SetUp have no offer to check.
            if (offer == null)
                return;

            acceptButton.interactable = TradeRoutesService.CanAccept(offer);
        }
    }
}
