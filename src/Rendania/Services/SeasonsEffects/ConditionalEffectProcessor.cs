/*
 * Keeps a conditional seasonal perk in force on each villager while its effect state is active.
 * Activation simply runs an update, and each update applies the model only to villagers not
 * already affected by it. Because of that filter, repeated updates never apply the perk twice and
 * they pick up villagers added since the last pass. Deactivation removes the perk from exactly the
 * villagers that report being affected. Season changes do nothing.
 */
using System.Linq;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Services.SeasonsEffects
{
    // An active conditional effect gives its perk to every villager, the newcomers too; it takes it back when it ends.
    public class ConditionalEffectProcessor : SeasonEffectProcessor
    {
        public override void OnActivation(SeasonalEffectState state)
        {
            OnUpdate(state);
        }

        public override void OnDeactivation(SeasonalEffectState state)
        {
            var model = GetModel(state);
            // ToList fixes the set of affected villagers before any Remove runs, since the removal
            // changes what IsAffectedBy reports.
            foreach (var villager in VillagersService.Villagers.Values.Where(v => v.IsAffectedBy(model)).ToList())
                model.Remove(EffectContextType.Villager, villager.Id);
        }

        public override void OnSeasonChanged(SeasonalEffectState state)
        {
            
        }

        public override void OnUpdate(SeasonalEffectState state)
        {
            var model = GetModel(state);
            // The filter skips villagers that already carry the perk, so calling this every update
            // is harmless.
            foreach (var villager in VillagersService.Villagers.Values.Where(v => !v.IsAffectedBy(model)).ToList())
                model.Apply(EffectContextType.Villager, villager.Id);
        }

        private ConditionalSeasonalEffectModel GetModel(SeasonalEffectState state)
        {
            return Settings.GetConditionalSeasonalEffect(state.model);
        }
    }
}
