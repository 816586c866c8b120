/*
 * Timed objective: keep at least a set number of villagers of one race for a required span. The
 * count is seeded from VillagersService and then tracked by VillagerAdded and VillagerRemoved.
 * Update turns that count into the complying flag and the comply timer.
 */
using System;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.Orders;
using Rendania.Model.State;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [Serializable]
    public class RaceAmountForTimeLogic : OrderLogic
    {
        public RaceModel race = default;
        public int amount = default;
        public float time = default;

        public override OrderLogicType Type => OrderLogicType.RaceAmountForTime;
        public override bool Timed => true;
        public override Sprite Icon => race?.icon;
        public override string DisplayName => GetName();
        public override string Description => GetDescription();

        private string GetName()
        {
            return GetText(Config.raceAmountForTimeName.key, race.pluralName.Text);
        }

        private string GetDescription()
        {
            return GetText(Config.raceAmountForTimeDesc.key, race.pluralName.Text, amount, time);
        }

        public override string GetAmountText() => $"{amount}";

        public override string GetAmountText(ObjectiveState state)
        {
            return GetAmountTimeText(state, time, amount);
        }

        public override void InitState(ObjectiveState state)
        {
            // Seeds the count from the live race count, so villagers present before the order
            // count toward the target.
            state.amount = VillagersService.GetRaceAmount(race.Name);
        }

        public override bool IsCompleted(ObjectiveState state)
        {
            // Completes once the comply timer reaches time, for example time 60 and complyTime
            // 60.2; after that the completed flag short-circuits the check.
            return state.completed || state.complyTime >= time;
        }

        public override void Complete() { }

        public void VillagerAdded(ObjectiveState state, RaceModel race)
        {
            if (this.race != race) return;
            state.amount++;
        }

        public void VillagerRemoved(ObjectiveState state, RaceModel race)
        {
            if (this.race != race) return;
            state.amount--;
        }

        public void Update(ObjectiveState state, float delta)
        {
            if (state.completed) return;

            state.complying = state.amount >= amount;
            // complyTime grows by delta only while canCount is set, a flag this class only reads.
            // Any update without it resets the timer to zero, so the span must be unbroken.
            state.complyTime = state.canCount ? state.complyTime + delta : 0;
        }

        public override bool CanBePicked() =>
            RacesService.HasRace(race);
    }
}
