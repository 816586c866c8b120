/*
 * Order objective counting cysts removed after it starts. InitState leaves progress as it is, and
 * each OnCystRemoved call adds one until minAmount is reached.
 */
using System;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [Serializable]
    public class CystsRemovedLogic : OrderLogic
    {
        public override OrderLogicType Type => OrderLogicType.CystsRemoved;

        public override bool Timed => false;

        public override Sprite Icon => Config.cystsRemovedIcon;

        public override string DisplayName => Config.cystsRemovedLogicName.Text;

        public override string Description => GetText(Config.cystsRemovedLogicDesc.key, minAmount);

        public int minAmount;

        public override string GetAmountText()                     => minAmount.ToString();
        public override string GetAmountText(ObjectiveState state) => RichTextService.GetRichRangeText(state.amount, minAmount);

        public override void InitState(ObjectiveState state)
        {
        }

        public override bool IsCompleted(ObjectiveState state) => state.amount >= minAmount;

        public override void Complete()
        {
        }

        public void OnCystRemoved(ObjectiveState state)
        {
            // Counts removals only; unlike the cyst amount order, spawns have no effect here.
            state.amount++;
        }

        /// <summary>
        /// Same gate as the cyst amount order: blight must be active and the rainpunk perk enabled.
        /// </summary>
        public override bool CanBePicked() => ConditionsService.IsBlightActive() && MetaPerksService.IsRainpunkEnabled();
    }
}
