/*
 * Counts trade routes finished after the order starts, up to amount. InitState leaves progress at
 * zero, and each TradeRouteFinished call adds one.
 */
using System;
using Rendania.Model;
using Rendania.Model.Orders;
using Rendania.Model.State;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [Serializable]
    public class TradeRouteFinishedLogic : OrderLogic
    {
        public int amount = default;

        public override OrderLogicType Type => OrderLogicType.TradeRouteFinished;
        public override bool Timed => false;
        public override Sprite Icon => Config?.tradeRouteFinishedIcon;
        public override string DisplayName => GetText(Config.tradeRouteFinishedLogicName.key);
        public override string Description => GetText(Config.tradeRouteFinishedLogicDesc.key, amount);

        public override string GetAmountText() => $"{amount}";

        public override string GetAmountText(ObjectiveState state)
        {
            return RichTextService.GetRichRangeText(state.amount, amount);
        }

        public override void InitState(ObjectiveState state) { }

        public override bool IsCompleted(ObjectiveState state)
        {
            // Reaching or passing amount completes it, for example 3 routes against a target of 3.
            return state.amount >= amount;
        }

        public override void Complete() { }

        public void TradeRouteFinished(ObjectiveState state)
        {
            state.amount++;
        }

        /// <summary>
        /// Offered only when trading is not blocked, trade routes are enabled by meta perks, and at
        /// least one trade town exists.
        /// </summary>
        public override bool CanBePicked() =>
            !TradeService.IsTradingBlocked()
            && MetaPerksService.AreTradeRoutesEnabled()
            && TradeService.GetTradeTownsAmount() > 0;
    }
}
