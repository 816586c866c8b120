/*
 * Objective met when at least minAmount villagers are hungry at once, counted across the whole
 * settlement or within one race when race is set. The amount is a snapshot: InitState and Update
 * both recount hungry villagers, so it can fall as well as rise. Completion therefore depends on
 * the count at the time IsCompleted is checked.
 */
using System;
using System.Linq;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.Orders;
using Rendania.Model.State;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [Serializable]
    public class StarvingVillagersAmountLogic : OrderLogic
    {
        public int minAmount = default;
        [AllowedNull]
        public RaceModel race = default;

        public override OrderLogicType Type => OrderLogicType.StarvingVillagersAmount;
        public override bool Timed => false;
        public override Sprite Icon => Config.starvingVillagersIcon;
        public override string DisplayName => GetDisplayNameName();
        public override string Description => GetDescription();

        private string GetDisplayNameName()
        {
            if (!HasRace())
                return GetText(Config.starvingVillagersName.key);
            // Race variants pass the race's plural name into the localized template; the
            // description passes minAmount first.
            return GetText(Config.starvingVillagersByRaceName.key, race.pluralName);
        }

        private string GetDescription()
        {
            if (!HasRace())
                return GetText(Config.starvingVillagersDesc.key, minAmount);
            return GetText(Config.starvingVillagersByRaceDesc.key, minAmount, race.pluralName);
        }

        public override string GetAmountText() => $"{minAmount}";

        public override string GetAmountText(ObjectiveState state)
        {
            return RichTextService.GetRichRangeText(state.amount, minAmount);
        }

        public override void InitState(ObjectiveState state)
        {
            state.amount = CalculateAmount();
        }

        public void Update(ObjectiveState state)
        {
            state.amount = CalculateAmount();
        }

        private int CalculateAmount()
        {
            // With a race set, only that race's villagers from VillagersService.Races are counted;
            // otherwise all villagers are, so three hungry out of ten gives 3.
            if (HasRace())
                return VillagersService.Races[race.Name].Count(v => v.IsHungry());

            return VillagersService.Villagers.Values.Count(v => v.IsHungry());
        }

        public override bool IsCompleted(ObjectiveState state)
        {
            return state.amount >= minAmount;
        }

        public override void Complete() { }

        public override bool CanBePicked()
        {
            // Never offered while consumption control is off. When it is on, a null race accepts
            // any settlement, while a set race must be present.
            if (!MetaPerksService.IsConsumptionControlEnabled())
                return false;

            return race == null || RacesService.HasRace(race);
        }

        private bool HasRace() => race != null;
    }
}
