/*
 * Objective met when a relic of the given model has been resolved, or an active one has the chosen
 * good picked for the given ingredient slot. Update recomputes amount from scratch each time,
 * adding resolved relics of that model from the stats to active relics with the matching pick.
 * Because of this, changing a pick back can lower the count again.
 */
using System;
using System.Linq;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Orders;
using Rendania.Model.State;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [Serializable]
    public class RelicIngredientChangedLogic : OrderLogic
    {
        public RelicModel model = default;
        public int ingredientIndex = default;
        public int goodIndex = default;
        public LocaText displayName = default;
        public LocaText description = default;

        public override OrderLogicType Type => OrderLogicType.RelicIngredientChanged;
        public override bool Timed => false;
        /// <summary>
        /// The icon comes from the first difficulty entry's required goods, indexed by
        /// ingredientIndex and goodIndex.
        /// </summary>
        public override Sprite Icon => model?.difficulties[0].requriedGoods.sets[ingredientIndex].goods[goodIndex].good.icon;
        public override string DisplayName => displayName.Text;
        public override string Description => description.Text;

        public override string GetAmountText() => "1";

        public override string GetAmountText(ObjectiveState state)
        {
            // The amount is clamped for display, so two matching relics still show one of one.
            return RichTextService.GetRichRangeText(Mathf.Min(1, state.amount), 1);
        }

        public override void InitState(ObjectiveState state) { }

        public override bool IsCompleted(ObjectiveState state)
        {
            // Any positive count completes it.
            return state.amount > 0;
        }

        public override void Complete() { }

        public void Update(ObjectiveState state)
        {
            state.amount = CountFinishedRelic() + CountActiveRelics();
        }

        private int CountActiveRelics()
        {
            return BuildingsService.Relics.Values.Count(HasIngredientPicked);
        }

        private bool HasIngredientPicked(Relic relic)
        {
            // pickedGoods holds the chosen good index for each ingredient slot.
            return relic.model == model
                && relic.state.pickedGoods[ingredientIndex] == goodIndex;
        }

        private int CountFinishedRelic()
        {
            return StateService.Stats.relicsResolved.Count(r => r == model.Name);
        }

        public override bool CanBePicked() =>
            true;
    }
}
