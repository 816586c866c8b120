/*
 * Keeps the applied stacks of a simple seasonal perk in step with hostility and undoes them all
 * when the perk ends. Activation comes from SimpleEffectProcessor. Each update with hostility
 * stacking moves the counter toward Hostility + 1, applying or removing one effect per step.
 * Deactivation calls Remove once per recorded stack and then zeroes the counter. Season changes do
 * nothing.
 */
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Effects;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Services.SeasonsEffects
{
    public class PerksEffectProcessor : SimpleEffectProcessor
    {
        public override void OnDeactivation(SeasonalEffectState state)
		{
            var model = GetModel(state);
            OnDeactivation(state, model);
        }

        public override void OnUpdate(SeasonalEffectState state)
		{
            var model = GetModel(state);
            OnUpdate(state, model);
        }

        public override void OnSeasonChanged(SeasonalEffectState state)
		{

		}
        
        
        private void OnDeactivation(SeasonalEffectState state, SimpleSeasonalEffectModel model)
        {
            // The counter records how many Apply calls are in force, so removing that many undoes
            // them all.
            for (int i = 0; i < state.stacks; i++)
                Remove(model);
            state.stacks = 0;
        }
        
        private void OnUpdate(SeasonalEffectState state, SimpleSeasonalEffectModel model)
        {
            if (model.stacksWithHostility)
                UpdateHostilityStacks(state, model);
        }
        
        private void UpdateHostilityStacks(SeasonalEffectState state, SimpleSeasonalEffectModel model)
        {
            while (state.stacks <= Hostility) {
                Apply(model);
                state.stacks++;
            }
            // Both loops aim at Hostility + 1. With stacks 4 and hostility 1, two Removes run and
            // leave 2. With stacks 0 and hostility 1, two Applies run.
            while (state.stacks > Hostility + 1) {
                Remove(model);
                state.stacks--;
            }
        }
    }
}
