/*
 * Accumulates the value of merchandise sold, measured against valueInAmbers. Progress lives in
 * floatAmount rather than amount and starts at zero.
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
    public class TraderValueSoldLogic : OrderLogic
    {
        public int valueInAmbers = default;

        public override OrderLogicType Type => OrderLogicType.TraderValueSold;
        public override bool Timed => false;
        public override Sprite Icon => Config?.tradeGoodsIcon;
        public override string DisplayName => Config?.tradeGoodsName.Text;
        public override string Description => GetDescription();

        private string GetDescription() =>
            GetText(Config.tradeGoodsLogicDesc.key, valueInAmbers);

        public override string GetAmountText() => $"{valueInAmbers}";

        public override string GetAmountText(ObjectiveState state)
        {
            // The display floors the running total, so 49.7 sold shows as 49.
            return RichTextService.GetRichRangeText(state.floatAmount.FloorToInt(), valueInAmbers);
        }

        public override void InitState(ObjectiveState state) { }

        public override bool IsCompleted(ObjectiveState state)
        {
            // Completion compares the unrounded float: 49.7 against 50 is not done, while 50.0 is.
            return state.floatAmount >= valueInAmbers;
        }

        public override void Complete() { }

        public void OnMerchandiseSold(ObjectiveState state, float value)
        {
            // Each sale adds its value, fractional parts included.
            state.floatAmount += value;
        }

        public override bool CanBePicked() =>
            !TradeService.IsTradingBlocked();
    }
}
