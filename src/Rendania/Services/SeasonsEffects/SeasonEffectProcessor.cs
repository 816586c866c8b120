/*
 * Base for processors that take one seasonal effect state through activation, deactivation,
 * periodic update and season change. It gives subclasses the current hostility level, the
 * per-season lists of effect names scheduled for removal, and the biome's season config, all read
 * live from services.
 */
using System.Collections.Generic;
using Rendania.Model.Configs;
using Rendania.Model.State;

namespace Rendania.Services.SeasonsEffects
{
    public abstract class SeasonEffectProcessor : Serviceable
    {
        protected int Hostility => StateService.Hostility.level;
        /// <summary>
        /// Indexed by a season value cast to int, as SimpleEffectProcessor.ScheduleToRemove does.
        /// </summary>
        protected List<string>[] ScheduledToRemove => StateService.SeasonalEffects.scheduledToRemove;
        protected SeasonsConfig Config => Biome.seasons;

        public abstract void OnActivation(SeasonalEffectState state);
        public abstract void OnDeactivation(SeasonalEffectState state);
        public abstract void OnUpdate(SeasonalEffectState state);
        public abstract void OnSeasonChanged(SeasonalEffectState state);
    }
}
