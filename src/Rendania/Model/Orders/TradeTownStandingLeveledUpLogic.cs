/*
 * Objective: have amount trade towns at or above a standing level. InitState counts the towns
 * already there, and StandingLeveledUp adds one when a town levels up to exactly that standing. A
 * town already counted that climbs further adds nothing more.
 */
using System;
using System.Linq;
using Rendania.Model;
using Rendania.Model.Orders;
using Rendania.Model.State;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [Serializable]
    public class TradeTownStandingLeveledUpLogic : OrderLogic
    {
        public int amount = default;
        public int standing = default;

        public override OrderLogicType Type => OrderLogicType.TradeTownStandingLeveledUp;
        public override bool Timed => false;
        public override Sprite Icon => Config?.tradeTownStandingLeveledUpIcon;
        public override string DisplayName => GetText(Config.tradeTownStandingLeveledUpLogicName.key);
        public override string Description => GetText(Config.tradeTownStandingLeveledUpLogicDesc.key, amount, standing);

        public override string GetAmountText() => $"{amount}";

        public override string GetAmountText(ObjectiveState state)
        {
            return RichTextService.GetRichRangeText(state.amount, amount);
        }

        public override void InitState(ObjectiveState state)
        {
            state.amount = CountTradeTownsWithEnoughStanding();
        }

        public override bool IsCompleted(ObjectiveState state)
        {
            return state.amount >= amount;
        }

        public override void Complete() { }

        public void StandingLeveledUp(ObjectiveState state, TradeTownState tradeTown)
        {
            // The check is equality, not at-least: with standing 2, a town rising from 1 to 2
            // counts, but one rising from 2 to 3 does not.
            if (tradeTown.standingLevel == standing)
                state.amount++;
        }

        public override bool CanBePicked() =>
            !TradeService.IsTradingBlocked()
            && MetaPerksService.AreTradeRoutesEnabled()
            && EnoughTradeTownsExist();

        /// <summary>
        /// Needs at least amount trade towns to exist; with amount 3 and only two towns, the order
        /// is not offered.
        /// </summary>
        private bool EnoughTradeTownsExist()
        {
            return StateService.Trade.tradeTowns.Count >= amount;
        }

        private int CountTradeTownsWithEnoughStanding()
        {
            return StateService.Trade.tradeTowns.Count(t => t.standingLevel >= standing);
        }
    }
}
