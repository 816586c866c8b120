/*
 * Order objective that sums how much of one good the matching buildings produce, and completes
 * when the sum reaches the good's amount. InitState does nothing, so progress starts from whatever
 * the state already holds. It grows only through OnAnyProduction, which filters each event by
 * building (main or substitute) and by good name.
 */
using System;
using System.Linq;
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [Serializable]
    public class BuildingProductionLogic : OrderLogic
    {
        public override OrderLogicType Type => OrderLogicType.BuildingProduction;

        public override bool Timed => false;

        public override Sprite Icon => good?.Icon;

        public override string DisplayName => GetText(Config.buildingProductionLogicName.key, good.DisplayName, building.displayName);

        public override string Description => GetText(Config.buildingProductionLogicDesc.key, good.DisplayName, good.amount,
                                                      building.displayName);

        [Header("Conditions")]
        public bool onlyIfBuildingUnlocked = true;

        public BuildingModel   building;
        /// <summary>
        /// Its amount is the target, used for completion, for the amount text and for the
        /// description.
        /// </summary>
        public GoodRef         good;
        [AllowedNull]
        public BuildingModel[] substitutes = new BuildingModel[0];
        public bool            onlyIfBuildingAvailable;

        public override string GetAmountText()                => good.amount.ToString();
        public override string GetAmountText(ObjectiveState state) => RichTextService.GetRichRangeText(state.amount, good.amount);

        public override void InitState(ObjectiveState state)
        {
        }

        public override bool IsCompleted(ObjectiveState state) => state.amount >= good.amount;

        public override void Complete()
        {
        }

        public void OnAnyProduction(ObjectiveState state, BuildingProductionEvent productionEvent)
        {
            // Both filters must pass: a matching building producing another good adds nothing, and
            // neither does the right good from another building.
            if (!IsMatch(productionEvent.building)) return;
            if (productionEvent.good.name != good.Name) return;
            // Adds the produced quantity, not one per event; for example, with a target of 50, a
            // substitute producing 5 moves progress to 5 of 50.
            state.amount += productionEvent.good.amount;
        }

        public override bool CanBePicked()
        {
            if (onlyIfBuildingAvailable && !IsBuildingAvailable()) return false;
            if (onlyIfBuildingUnlocked && !IsBuildingUnlocked()) return false;
            return FitnessService.Fits(building);
        }

        private bool IsMatch(BuildingModel model)
        {
            if (building == model) return true;
            // Substitutes may be null, so the null test runs before Contains.
            return substitutes != null && substitutes.Contains(model);
        }

        private bool IsBuildingAvailable() => GameContentService.IsUnlocked(building);

        private bool IsBuildingUnlocked() => MetaConditionsService.IsUnlocked(building);
    }
}
