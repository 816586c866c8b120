/*
 * Handles simple seasonal effects that stack with hostility but are never taken back by this
 * processor. Activation comes from SimpleEffectProcessor. Each update tops the stacks up to one
 * more than the hostility level, and deactivation does nothing. A season change only zeroes the
 * counter, so the next update or activation applies the full number of stacks again.
 */
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Effects;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Services.SeasonsEffects
{
    public class NonPerksEffectProcessor : SimpleEffectProcessor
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
            // No Remove is called here, so applied stacks stay in force while the counter
            // restarts. For example, at hostility 2 the next update applies three more stacks.
            state.stacks = 0;
        }
        
        
        private void OnDeactivation(SeasonalEffectState state, SimpleSeasonalEffectModel model)
        {
        }
        
        private void OnUpdate(SeasonalEffectState state, SimpleSeasonalEffectModel model)
        {
            if (model.stacksWithHostility)
                UpdateHostilityStacks(state, model);
        }
        
        private void UpdateHostilityStacks(SeasonalEffectState state, SimpleSeasonalEffectModel model)
        {
            // Stacks stop at Hostility + 1. With stacks 0 and hostility 2 the loop applies three
            // times and leaves 3. A later drop in hostility removes nothing.
            while (state.stacks <= Hostility) {
                Apply(model);
                state.stacks++;
            }
        }
    }
}
