/*
 * Order objective on the total decoration score of one decoration tier, not on a count of
 * decorations. InitState sums the scores of existing decorations in that tier. DecorationFinished
 * and DecorationRemoved then add or subtract each model's score, so removals can lower progress.
 */
using System;
using System.Linq;
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [Serializable]
    public class DecorationTypeOwningLogic : OrderLogic
    {
        public override OrderLogicType Type => OrderLogicType.DecorationTypeOwning;

        public override bool Timed => false;

        public override Sprite Icon => tier?.Icon;

        public override string DisplayName => tier.displayName.Text;

        public override string Description => GetText(Config?.decorationsOwningDesc.key, amount, tier.displayName);

        public DecorationTier tier;
        public int            amount;

        public override string GetAmountText()                => amount.ToString();
        public override string GetAmountText(ObjectiveState state) => RichTextService.GetRichRangeText(state.amount, amount);

        public override void InitState(ObjectiveState state)
        {
            state.amount =  BuildingsService.Decorations.Values.Sum(GetDecorationScore);
        }

        private int GetDecorationScore(Decoration d)
        {
            // Untiered decorations score 0 even if their tier field equals this tier; for example,
            // two tiered decorations scoring 2 and 3 give a start of 5.
            if (d.model.hasDecorationTier && tier == d.model.tier) return d.model.decorationScore;
            return 0;
        }

        public override bool IsCompleted(ObjectiveState state) => state.amount >= amount;

        public override void Complete()
        {
        }

        public void DecorationFinished(ObjectiveState state, DecorationModel model)
        {
            if (model.hasDecorationTier && tier == model.tier) state.amount += model.decorationScore;
        }

        public void DecorationRemoved(ObjectiveState state, DecorationModel model)
        {
            // Subtracts the same score that finishing added, so the total stays equal to the
            // standing decorations' scores.
            if (model.hasDecorationTier && tier == model.tier) state.amount -= model.decorationScore;
        }

        /// <summary>
        /// Always eligible; no unlock or fitness check applies.
        /// </summary>
        public override bool CanBePicked() => true;
    }
}
