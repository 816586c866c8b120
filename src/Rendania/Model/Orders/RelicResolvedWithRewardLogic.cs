/*
 * Counts resolved relics whose chosen reward set carries a given label, until a target of one to
 * ten is reached. Progress starts at zero and only RelicResolved raises it. The texts are
 * localization keys formatted with the target or with the progress text.
 */
using System;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Orders;
using Rendania.Model.State;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [Serializable]
    public class RelicResolvedWithRewardLogic : OrderLogic
    {
        [Range(1, 10)]
        public int amount = default;
        public LabelModel setLabel = default;
        public Sprite icon = default;
        public LocaText displayName = default;
        public LocaText description = default;
        public LocaText objectiveText = default;

        public override OrderLogicType Type => OrderLogicType.RelicResolvedWithReward;
        public override bool Timed => false;
        public override Sprite Icon => icon;
        public override string DisplayName => displayName.Text;
        public override string Description => GetText(description.key, amount);

        public override string GetObjectiveText(ObjectiveState state)
        {
            return GetText(objectiveText.key, GetAmountText(state));
        }

        public override string GetAmountText() => $"{amount}";

        public override string GetAmountText(ObjectiveState state)
        {
            return RichTextService.GetRichRangeText(state.amount, amount);
        }

        public override void InitState(ObjectiveState state) { }

        public override bool IsCompleted(ObjectiveState state)
        {
            return state.amount >= amount;
        }

        public override void Complete() { }

        public void RelicResolved(ObjectiveState state, Relic relic)
        {
            // A negative pickedRewardsSet means no reward set was chosen, and it would not be a
            // valid index into rewardsSets.
            if (relic.state.pickedRewardsSet < 0)
                return;

            // Only the label of the picked set matters; a relic whose picked set has a different
            // label adds nothing.
            if (relic.model.rewardsSets[relic.state.pickedRewardsSet].label != setLabel)
                return;

            state.amount++;
        }

        public override bool CanBePicked() =>
            true;
    }
}
