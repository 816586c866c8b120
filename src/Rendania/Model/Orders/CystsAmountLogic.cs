/*
 * Order objective on the number of active cysts, completed while that number is at least
 * minAmount. InitState seeds it from BlightService's global count. The spawn and removal callbacks
 * then move it by one each, so it can fall again after rising.
 */
using System;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [Serializable]
    public class CystsAmountLogic : OrderLogic
    {
        public override OrderLogicType Type => OrderLogicType.CystsAmount;

        public override bool Timed => false;

        public override Sprite Icon => Config.cystsAmountIcon;

        public override string DisplayName => Config.cystsAmountLogicName.Text;

        public override string Description => GetText(Config.cystsAmountLogicDesc.key, minAmount);

        public int minAmount;

        public override string GetAmountText()                     => minAmount.ToString();
        public override string GetAmountText(ObjectiveState state) => RichTextService.GetRichRangeText(state.amount, minAmount);

        public override void InitState(ObjectiveState state)
        {
            state.amount = BlightService.GetGlobalActiveCysts();
        }

        public override bool IsCompleted(ObjectiveState state) => state.amount >= minAmount;

        public override void Complete()
        {
        }

        public void OnCystSpawned(ObjectiveState state) 
        {
            state.amount++;
        }

        public void OnCystRemoved(ObjectiveState state)
        {
            // Each removal takes one away, so an order that is not yet completed can lose ground.
            state.amount--;
        }

        /// <summary>
        /// Offered only when blight is active in the current conditions and the rainpunk meta perk
        /// is enabled.
        /// </summary>
        public override bool CanBePicked() => ConditionsService.IsBlightActive() && MetaPerksService.IsRainpunkEnabled();
    }
}
