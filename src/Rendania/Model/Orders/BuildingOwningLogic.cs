/*
 * Order objective that tracks how many buildings of a model, or of any listed substitute, the
 * player currently owns. InitState seeds the count from every building in BuildingsService.
 * BuildingFinished and BuildingRemoved then keep it in step, so a removal can undo progress while
 * the order is still open.
 */
using System;
using System.Linq;
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [Serializable]
    public class BuildingOwningLogic : OrderLogic
    {
        public override OrderLogicType Type => OrderLogicType.BuildingOwning;

        public override bool Timed => false;

        public override Sprite Icon => building?.icon;

        public override string DisplayName => building.displayName.Text;

        public override string Description => building.Description;

        [Header("Conditions")]
        public bool onlyIfBuildingUnlocked = true;

        public BuildingModel   building;
        public int             amount;
        [AllowedNull]
        public BuildingModel[] substitutes = new BuildingModel[0];
        public bool            onlyIfBuildingAvailable;

        public override string GetAmountText() => amount.ToString();
        public override string GetAmountText(ObjectiveState state) => RichTextService.GetRichRangeText(state.amount, amount);

        public override void InitState(ObjectiveState state)
        {
            // Example: building X with substitutes [Y], and two X plus one Y already standing,
            // gives a starting count of 3.
            state.amount = BuildingsService.Buildings.Values.Count(IsMatch);
        }

        public override bool IsCompleted(ObjectiveState state) => state.amount >= amount;

        public override void Complete()
        {
        }

        public void BuildingFinished(ObjectiveState state, BuildingModel model)
        {
            if (IsMatch(model)) state.amount++;
        }

        public void BuildingRemoved(ObjectiveState state, BuildingModel model)
        {
            // Decrements only for matching models, mirroring BuildingFinished, so the count keeps
            // equal to the owned matches.
            if (IsMatch(model)) state.amount--;
        }
        
        /// <summary>
        /// Lets Count over the building collection reuse the model-based check.
        /// </summary>
        private bool IsMatch(Building b) => IsMatch(b.BuildingModel);

        private bool IsMatch(BuildingModel model)
        {
            if (building == model) return true;
            return substitutes != null && substitutes.Contains(model);
        }

        public override bool CanBePicked()
        {
            if (onlyIfBuildingAvailable && !IsBuildingAvailable()) return false;
            if (onlyIfBuildingUnlocked && !IsBuildingUnlocked()) return false;
            return FitnessService.Fits(building);
        }

        private bool IsBuildingAvailable() => GameContentService.IsUnlocked(building);

        private bool IsBuildingUnlocked() => MetaConditionsService.IsUnlocked(building);
    }
}
