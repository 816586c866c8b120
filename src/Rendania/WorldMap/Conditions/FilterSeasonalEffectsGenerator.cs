/*
 * Narrows a given list of seasonal effects to those that may be drawn, then appends one random
 * static effect from the biome's season config. CreateInitialEffects loads that config before
 * filtering, so it has to run before any direct call to AddStaticEffects, which reads the config.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Services;

namespace Rendania.WorldMap.Conditions
{
	public class FilterSeasonalEffectsGenerator : Serviceable
	{
		private readonly BiomeModel biome;

		private SeasonsConfig config;

		public FilterSeasonalEffectsGenerator(BiomeModel biome)
		{
			this.biome = biome;
		}

		public List<SeasonalEffect> CreateInitialEffects(List<SeasonalEffect> effects)
		{
			PrepareConfigs();
			return AddStaticEffects(FilterSet(effects));
		}

		private List<SeasonalEffect> FilterSet(List<SeasonalEffect> effects)
		{
			return effects.Where(CanBeDrawn).ToList();
		}

		private bool CanBeDrawn(SeasonalEffect se)
		{
			// Conditional effects always pass. Any other effect is looked up by name in Settings
			// and kept only if that effect reports it can be drawn.
			return se.type == SeasonEffectType.Conditional
			       || Settings.GetSimpleSeasonalEffect(se.name).effect.CanBeDrawn();
		}

		private void PrepareConfigs()
		{
			config = biome.seasons;
		}
		
		public List<SeasonalEffect> AddStaticEffects(List<SeasonalEffect> effects)
		{
			if (config.simpleStaticEffects.Length > 0)
			{
				effects.Add(new SeasonalEffect(config.simpleStaticEffects.RandomElement().Name, SeasonEffectType.SimplePerk));
			}

			return effects;
		}
	}
}
