/*
 * Order objective that counts constructions of one building model and completes once the count
 * reaches amount. InitState leaves the state untouched, so only buildings reported through
 * BuildingFinished after setup add to it. Only an exact match with the building field counts.
 */
using System;
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [Serializable]
    public class BuildingConstructionLogic : OrderLogic
    {
        public override OrderLogicType Type => OrderLogicType.BuildingConstruction;

        public override bool Timed => false;

        public override Sprite Icon => building?.icon;

        public override string DisplayName => building.displayName.Text;

        public override string Description => building.Description;

        [Header("Conditions")]
        public bool onlyIfBuildingUnlocked = true;

        public BuildingModel building;
        public int           amount;
        public bool          onlyIfBuildingAvailable;

        public override string GetAmountText()                => amount.ToString();
        public override string GetAmountText(ObjectiveState state) => RichTextService.GetRichRangeText(state.amount, amount);

        public override void InitState(ObjectiveState state)
        {
        }

        public override bool IsCompleted(ObjectiveState state) => state.amount >= amount;

        public override void Complete()
        {
        }

        public void BuildingFinished(ObjectiveState state, BuildingModel model)
        {
            // Adds one per finished building; unlike the owning and production orders there is no
            // substitute list, so similar models add nothing.
            if (building == model) state.amount++;
        }

        public override bool CanBePicked()
        {
            // Gates run in order: the optional GameContentService check, then the
            // MetaConditionsService check (on by default), and FitnessService decides only if both
            // pass.
            if (onlyIfBuildingAvailable && !IsBuildingAvailable()) return false;
            if (onlyIfBuildingUnlocked && !IsBuildingUnlocked()) return false;
            return FitnessService.Fits(building);
        }

        private bool IsBuildingAvailable() => GameContentService.IsUnlocked(building);

        private bool IsBuildingUnlocked() => MetaConditionsService.IsUnlocked(building);
    }
}
