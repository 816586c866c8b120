/*
 * Shared activation and apply/remove logic for simple seasonal effects, where state.stacks counts
 * how many times the effect is currently applied. Activation picks one mode. Hostility stacking
 * fills stacks up to Hostility + 1, year stacking fills them up to the current year, and otherwise
 * the effect is applied once unless stacks is already positive. Each Apply of a model marked
 * removeAfterYear also adds the effect's name to the removal list for that model's season.
 */
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Effects;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Services.SeasonsEffects
{
    public abstract class SimpleEffectProcessor : SeasonEffectProcessor
    {
        public override void OnActivation(SeasonalEffectState state)
		{
            var model = GetModel(state);
            OnActivation(state, model);
        }
        
        private void OnActivation(SeasonalEffectState state, SimpleSeasonalEffectModel model)
        {
            // The flags are checked in this order, so a model with both flags stacks by hostility
            // only.
            if (model.stacksWithHostility) {
                ApplyByHostility(state, model);
                return;
            }
            if (model.stacksWithYear) {
                ApplyByYear(state, model);
                return;
            }
            // Stops a non-stacking effect from being applied again when it is reactivated with a
            // stack already recorded.
            if (state.stacks > 0) 
                return;
            
            Apply(model);
            state.stacks++;
        }

        private void ApplyByHostility(SeasonalEffectState state, SimpleSeasonalEffectModel model)
        {
            // Starts from the existing stacks, so only missing stacks are added. With stacks 1 and
            // hostility 2, two Applies run and stacks ends at 3.
            for (int i = state.stacks; i <= Hostility; i++) {
                Apply(model);
                state.stacks++;
            }
        }
        
        private void ApplyByYear(SeasonalEffectState state, SimpleSeasonalEffectModel model)
        {
            // Stacks ends equal to the year. For example, in year 3 with stacks 0 the effect is
            // applied three times.
            for (int i = state.stacks; i < CalendarService.Year; i++) {
                Apply(model);
                state.stacks++;
            }
        }

        protected void Apply(SimpleSeasonalEffectModel model)
        {
            // Applied globally, with no context type and a default id.
            model.effect.Apply(EffectContextType.None, default);
            if (model.removeAfterYear)
                ScheduleToRemove(model);
        }

        protected void Remove(SimpleSeasonalEffectModel model)
        {
            model.effect.Remove(EffectContextType.None, default);
        }

        private void ScheduleToRemove(SimpleSeasonalEffectModel model)
        {
            var year = model.season;
            // The list slot is the model's season cast to int. The name is added once per Apply,
            // so a stacked effect appears once per stack.
            ScheduledToRemove[(int)year].Add(model.effect.Name);
        }

        protected SimpleSeasonalEffectModel GetModel(SeasonalEffectState state)
        {
            return Settings.GetSimpleSeasonalEffect(state.model);
        }
    }
}
