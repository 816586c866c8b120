/*
 * Builds a biome's starting set of seasonal effects by drawing a given number of positive and
 * negative effects and then appending one random static effect. CreateInitialEffects first reads
 * the biome's season config. It then sorts the simple and conditional effects into a positive pool
 * and a negative pool. Each pool is shuffled with the seeded generator, and the requested count is
 * taken from the front of it. For a given seed and an unchanged config, the picks from the pools
 * come out the same.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Services;

namespace Rendania.WorldMap.Conditions
{
    public class SimpleSeasonalEffectsGenerator : Serviceable
    {
        private readonly BiomeModel biome;
        private readonly System.Random rng;
        /// <summary>
        /// If a pool holds fewer effects than requested, Take returns the whole pool, so the result
        /// is shorter. For example, positive 3 with only 2 drawable positive effects yields 2.
        /// </summary>
        private readonly int positive;
        private readonly int negative;

        private SeasonsConfig config;
        private List<SeasonalEffect> positiveEffects;
        private List<SeasonalEffect> negativeEffects;

        public SimpleSeasonalEffectsGenerator(
            BiomeModel biome,
            int seed, 
            int positive,
            int negative)
        {
            this.biome = biome;
            this.positive = positive;
            this.negative= negative;

            rng = new System.Random(seed);
        }

        public List<SeasonalEffect> CreateInitialEffects()
        {
            PrepareConfigs();
            CacheFields();

            return AddStaticEffects(GetRandomSet());
        }

        private void CacheFields()
        {
            // Simple effects enter a pool only if they can be drawn. Conditional effects are split
            // by their own isPositive flag with no draw check. Each is wrapped as a SeasonalEffect
            // tagged SimplePerk or Conditional by the matching ToSeasonalEffect overload.
            positiveEffects = config.simpleEffects.Where(s => s.effect.isPositive && s.effect.CanBeDrawn()).Select(ToSeasonalEffect)
                .Concat(config.conditionalEffects.Where(s => s.isPositive).Select(ToSeasonalEffect)).ToList();
            
            negativeEffects = config.simpleEffects.Where(s => !s.effect.isPositive && s.effect.CanBeDrawn()).Select(ToSeasonalEffect)
                .Concat(config.conditionalEffects.Where(s => !s.isPositive).Select(ToSeasonalEffect)).ToList();
        }

        private List<SeasonalEffect> GetRandomSet()
        {
            // The positive picks come first in the result and the negative picks follow. Both
            // shuffles share rng, so the negative order depends on how many values the positive
            // shuffle consumed.
            return ListShuffler.ShuffleToNew(positiveEffects, rng).Take(positive)
                .Concat(ListShuffler.ShuffleToNew(negativeEffects, rng).Take(negative)).ToList();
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

        private SeasonalEffect ToSeasonalEffect(SimpleSeasonalEffectModel effect)
            => new SeasonalEffect(effect.Name, SeasonEffectType.SimplePerk);

        private SeasonalEffect ToSeasonalEffect(ConditionalSeasonalEffectModel effect)
            => new SeasonalEffect(effect.Name, SeasonEffectType.Conditional);
    }
}
