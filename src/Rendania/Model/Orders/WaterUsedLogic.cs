/*
 * Counts water uses by workshops, either of one water type or of any type when water is null.
 * Progress starts at zero unless startWithCurrentValue is on, in which case it is seeded from
 * StatsService totals and may complete immediately. After that, each OnWaterUsed call adds one.
 * The texts and icon switch between the any-water config entries and the water-specific ones.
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
    public class WaterUsedLogic : OrderLogic
    {
        public bool startWithCurrentValue = default;
        public int amount = default;
        [AllowedNull]
        public WaterModel water = default;

        public override OrderLogicType Type => OrderLogicType.WaterUsed;
        public override bool Timed => false;
        public override Sprite Icon => GetIcon();
        public override string DisplayName => GetDisplayName();
        public override string Description => GetDescription();

        private Sprite GetIcon()
        {
            if (!AnyType())
                return water?.Icon;
            return Config?.anyWaterUsedIcon;
        }

        private string GetDisplayName()
        {
            if (AnyType())
                return GetText(Config.anyWaterUsedName.key);
            return GetText(Config.waterUsedName.key, water.displayName);
        }

        private string GetDescription()
        {
            if (AnyType())
                return GetText(Config.anyWaterUsedDesc.key, amount);
            return GetText(Config.waterUsedDesc.key, amount, water.GetNameWithIcon());
        }

        public override string GetObjectiveText(ObjectiveState state)
        {
            if (AnyType())
                return GetText(Config.anyWaterUsedObjective.key, GetAmountText(state));
            return GetText(Config.waterUsedObjective.key, GetAmountText(state), water.displayName);
        }

        public override string GetAmountText() => $"{amount}";

        public override string GetAmountText(ObjectiveState state)
        {
            return RichTextService.GetRichRangeText(state.amount, amount);
        }

        public override void InitState(ObjectiveState state)
        {
            if (!startWithCurrentValue)
                return;

            state.amount = GetInitValue();
            // Marks the objective completed right away when the seeded total already meets the
            // target, for example 12 used against 10.
            state.completed = IsCompleted(state);
        }

        private int GetInitValue()
        {
            // Null water means any type, so the used amounts of every water in Settings.Waters are
            // summed.
            if (water == null)
                return Settings.Waters.Sum(StatsService.GetWaterUsed);

            return StatsService.GetWaterUsed(water);
        }

        public override bool IsCompleted(ObjectiveState state)
        {
            return state.amount >= amount;
        }

        public override void Complete() { }

        public void OnWaterUsed(ObjectiveState state, Workshop workshop)
        {
            // For a specific water, uses by a workshop with another water type are ignored; with
            // water null, every call counts.
            if (!AnyType() && workshop.GetWaterType() != water)
                return;

            state.amount++;
        }

        /// <summary>
        /// Offered only when rainpunk is enabled by meta perks.
        /// </summary>
        public override bool CanBePicked() =>
            MetaPerksService.IsRainpunkEnabled();

        private bool AnyType() => water == null;
    }
}
