/*
 * Shows one TradeTownState. The name is a text key or plain text by hasStaticName, the standing
 * label and extension price come from TradeRoutesService, and each offer gets one TownOfferSlot
 * with extras hidden. The extend button sends the stored town to ExtendOffer, and CanExtendOffer
 * sets its interactable state every frame.
 */
using System.Collections.Generic;
using Rendania.Model.State;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.TradeRoutes
{
    // A trade town: its name and standing, its offers, and the button that extends them.
    public class TradeTownSlot : GameMB
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text standingText;
        [SerializeField] private Button extendButton;
        [SerializeField] private GoodSlot extendPrice;
        [SerializeField] private List<TownOfferSlot> offersSlots;

        private TradeTownState town;

        private void Start()
        {
            extendButton.AddCallback(() => TradeRoutesService.ExtendOffer(town));
        }

        public void SetUp(TradeTownState town)
        {
            this.town = town;
            nameText.text = town.hasStaticName ? GetText(town.townName) : town.townName;
            standingText.text = TradeRoutesService.GetStandingLabelFor(town);
            extendPrice.SetUp(TradeRoutesService.GetOfferExtendingPrice(town));
            // Run at once so the button reflects this town before the next frame.
            Update();

            var index = 0;
            foreach (var offer in town.offers)
                offersSlots.GetOrCreate(index++).SetUp(offer);
            offersSlots.HideRest(index);

            SetActive(true);
        }

        private void Update()
        {
            // Frames before SetUp have no town to query.
            if (town == null)
                return;

            extendButton.interactable = TradeRoutesService.CanExtendOffer(town);
        }
    }
}
