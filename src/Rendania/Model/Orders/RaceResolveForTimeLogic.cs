/*
 * Timed objective: hold a race's rounded resolve at or above a target for a required span. Unlike
 * the event-driven logics, Update re-reads the resolve from ResolveService on every call made
 * before completion. As a result, amount mirrors the current value instead of accumulating.
 */
using System;
using Rendania.Model;
using Rendania.Model.Orders;
using Rendania.Model.State;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [Serializable]
    public class RaceResolveForTimeLogic : OrderLogic
    {
        public RaceModel race = default;
        public int amount = default;
        public float time = default;

        public override OrderLogicType Type => OrderLogicType.RaceResolveForTime;
        public override bool Timed => true;
        public override Sprite Icon => Config?.raceResolveForTimeIcon;
        public override string DisplayName => GetName();
        public override string Description => GetDescription();

        private string GetName()
        {
            return GetText(Config.raceResolveForTimeName.key, race.pluralName.Text);
        }

        private string GetDescription()
        {
            return GetText(Config.raceResolveForTimeDesc.key, race.pluralName.Text, amount, time);
        }

        public override string GetAmountText() => $"{amount}";

        public override string GetAmountText(ObjectiveState state)
        {
            // Follows the same order as GetAmountTimeText without the reversed option: the done
            // text first, then the remaining time while the timer runs, otherwise the resolve
            // against the target.
            if (state.completed)
                return DoneText;
            if (state.complyTime > 0)
                return RichTextService.GetMinSecTimer(time - state.complyTime);

            return RichTextService.GetRichRangeText(state.amount, amount);
        }

        public override void InitState(ObjectiveState state)
        {
            state.amount = GetCurrentAmount();
        }

        public override bool IsCompleted(ObjectiveState state)
        {
            return state.completed || state.complyTime >= time;
        }

        public override void Complete() { }

        public void Update(ObjectiveState state, float delta)
        {
            if (state.completed) return;

            state.amount = GetCurrentAmount();
            state.complying = state.amount >= amount;
            // The timer advances only while canCount holds and drops to zero otherwise. With time
            // 30 and delta 1, thirty uninterrupted counting updates reach completion.
            state.complyTime = state.canCount ? state.complyTime + delta : 0;
        }

        private int GetCurrentAmount()
        {
            return ResolveService.GetRoundedResolveFor(race.Name);
        }

        /// <summary>
        /// Offered only when the race is present.
        /// </summary>
        public override bool CanBePicked() =>
            RacesService.HasRace(race);
    }
}
