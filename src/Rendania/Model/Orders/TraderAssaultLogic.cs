/*
 * Counts trader assaults made after the order starts toward minAmount. Progress begins at zero,
 * and each OnTraderAssaulted call adds one.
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
    public class TraderAssaultLogic : OrderLogic
    {
        public int minAmount = default;

        public override OrderLogicType Type => OrderLogicType.TraderAssault;
        public override bool Timed => false;
        public override Sprite Icon => Config.traderAssaultIcon;
        public override string DisplayName => Config.traderAssaultLogicName.Text;
        /// <summary>
        /// The description template receives minAmount.
        /// </summary>
        public override string Description => GetText(Config.traderAssaultLogicDesc.key, minAmount);

        public override string GetAmountText() => $"{minAmount}";

        public override string GetAmountText(ObjectiveState state)
        {
            return RichTextService.GetRichRangeText(state.amount, minAmount);
        }

        public override void InitState(ObjectiveState state) { }

        public override bool IsCompleted(ObjectiveState state)
        {
            // Completes at or above minAmount, for example 2 assaults against a minimum of 2.
            return state.amount >= minAmount;
        }

        public override void Complete() { }

        public void OnTraderAssaulted(ObjectiveState state)
        {
            state.amount++;
        }

        /// <summary>
        /// Offered only while trading is not blocked.
        /// </summary>
        public override bool CanBePicked()=>
            !TradeService.IsTradingBlocked();
    }
}
