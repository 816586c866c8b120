/*
 * Draws the balance of a proposed trade as one of two bars and remembers whether the trade may be
 * accepted. UpdateValue gets the ratio from TradeService, stores it along with the acceptance
 * flag, and then resizes the bars. IsAccepted reports the flag from the last update.
 */
using Rendania.Model.Trade;
using System.Linq;
using UnityEngine;

namespace Rendania.Buildings.UI.Trade
{
    public class TradeBar : GameMB
    {
        [SerializeField] private float maxWidth = 150;

        [SerializeField] private RectTransform positiveBar = null;
        [SerializeField] private RectTransform negativeBar = null;

        /// <summary>
        /// Both fields hold the result of the last UpdateValue. Before the first call, acceptance
        /// is false.
        /// </summary>
        private float currentRatio;
        private bool acceptable;

        ////////////////////////////////////////////
        // operators ///////////////////////////////

        public void UpdateValue(TradingOffer villageOffer, TradingOffer traderOffer)
        {
            CalculateCurrentRatio(villageOffer, traderOffer);
            UpdateBar();
        }


        ////////////////////////////////////////////
        // privates ////////////////////////////////

        private void UpdateBar()
        {
            positiveBar.SetActive(currentRatio >= 0);
            negativeBar.SetActive(currentRatio < 0);

            // The width is maxWidth times the size of the ratio. With maxWidth 150, a ratio of 0.4
            // makes the positive bar 60 wide, and -0.2 makes the negative bar 30 wide. The other
            // bar gets the opposite sign but is hidden.
            positiveBar.sizeDelta = new Vector2(maxWidth * currentRatio, positiveBar.sizeDelta.y);
            negativeBar.sizeDelta = new Vector2(maxWidth * -currentRatio, negativeBar.sizeDelta.y);
        }

        public bool IsAccepted()
        {
            return acceptable;
        }

        private void CalculateCurrentRatio(TradingOffer villageOffer, TradingOffer traderOffer)
        {
            currentRatio = TradeService.GetTradeRatio(villageOffer, traderOffer);
            // A non-negative ratio is not enough on its own. The trader side must offer at least
            // one good with an amount above zero, so an empty trader offer is never accepted.
            acceptable = currentRatio >= 0 && traderOffer.goods.Values.Any(g => g.offeredAmount > 0);
        }


        ////////////////////////////////////////////
        // editor methods //////////////////////////

        private void EditorSetUp()
        {
            EnsureComponent(positiveBar, out positiveBar, "PositiveBar");
            EnsureComponent(negativeBar, out negativeBar, "NegativeBar");
        }
    }
}
