/*
 * Picks the initial seasonal effects for a biome's season config under a difficulty.
 * CreateInitialEffects loads the config first, then either returns the build's debug picks or
 * takes the random path. On that path, CacheFields splits drawable effects within the difficulty's
 * cost range into positive and negative pools, CreateRandomSets draws `tries` candidate sets, and
 * GetFirstMatchingSet keeps the first set whose total cost equals the difficulty budget. One
 * random static perk is then appended. These steps share the config, the pools and the set list
 * through fields, so they must run in this order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Services;

namespace Rendania.WorldMap.Conditions
{
    public class SeasonalEffectsGenerator : Serviceable
    {
        /// <summary>
        /// Pairs a seasonal effect with its difficulty cost so that candidate sets can be summed
        /// against the budget.
        /// </summary>
        public class RandomEffect : SeasonalEffect
        {
            public int cost;
        }

        private readonly BiomeModel biome;
        private List<RandomEffect> positiveEffects;
        private List<RandomEffect> negativeEffects;
        private SeasonsConfig config;
        private DifficultyModel difficulty;
        /// <summary>
        /// Number of random sets drawn; more draws raise the chance that one of them hits the
        /// budget exactly.
        /// </summary>
        private int tries = 100;

        /// <summary>
        /// Filled by CreateRandomSets and scanned in insertion order, so the earliest matching draw
        /// wins.
        /// </summary>
        private readonly List<IEnumerable<RandomEffect>> randomSets = new List<IEnumerable<RandomEffect>>();

        public SeasonalEffectsGenerator(BiomeModel biome,
                                        DifficultyModel difficulty)
        {
            this.biome = biome;
            this.difficulty = difficulty;
        }

        public List<SeasonalEffect> CreateInitialEffects()
        {
            PrepareConfigs();

            if (ShouldUseDebugEffects())
            {
                return CreateDebugEffects();
            }

            CacheFields();
            CreateRandomSets();
            return AddStaticEffects(GetFirstMatchingSet());
        }

        public List<SeasonalEffect> AddStaticEffects(List<SeasonalEffect> effects)
        {
            // Adds at most one static perk, picked at random from the config, and returns the same
            // list it was given; an empty static array leaves the list unchanged.
            if (config.simpleStaticEffects.Length > 0)
            {
                effects.Add(new SeasonalEffect(config.simpleStaticEffects.RandomElement().Name,
                                               SeasonEffectType.SimplePerk));
            }

            return effects;
        }

        private List<SeasonalEffect> GetFirstMatchingSet()
        {
            foreach (var set in randomSets)
            {
                // Example: two positive effects costing 2 and 1 plus one negative effect costing 1
                // sum to 4, so with a budget of 4 this set is returned.
                int cost = set.Sum(s => s.cost);
                if (cost == difficulty.difficultyBudget)
                {
                    return SetToEffects(set);
                }
            }

            Log.Error("Seasonal effects generation failed! Effects will be randomized.");

            // No draw matched the budget exactly, so the first draw is used as it is, whatever its
            // cost.
            return SetToEffects(randomSets.First());
        }

        private List<SeasonalEffect> SetToEffects(IEnumerable<RandomEffect> set)
        {
            return set.Select(s => new SeasonalEffect(s.name, s.type)).ToList();
        }

        private void CacheFields()
        {
            // Simple effects must also pass CanBeDrawn, while conditional effects are filtered
            // only by polarity and cost range; simple ones come first in each pool.
            positiveEffects = config.simpleEffects.Where(s => s.effect.isPositive && IsCostInRange(s) && s.effect.CanBeDrawn()).Select(ToRandomEffect)
                               .Concat(config.conditionalEffects.Where(s => s.isPositive && IsCostInRange(s)).Select(ToRandomEffect)).ToList();

            negativeEffects = config.simpleEffects.Where(s => !s.effect.isPositive && IsCostInRange(s) && s.effect.CanBeDrawn())
                                    .Select(ToRandomEffect)
                                    .Concat(config.conditionalEffects.Where(s => !s.isPositive && IsCostInRange(s)).Select(ToRandomEffect)).ToList();
        }

        private void PrepareConfigs()
        {
            config = biome.seasons;
        }

        private bool IsCostInRange(ConditionalSeasonalEffectModel effect)
        {
            return effect.difficultyCost >= difficulty.minEffectCost
                && effect.difficultyCost <= difficulty.maxEffectCost;
        }

        private bool IsCostInRange(SimpleSeasonalEffectModel effect)
        {
            return effect.difficultyCost >= difficulty.minEffectCost && effect.difficultyCost <= difficulty.maxEffectCost;
        }

        private RandomEffect ToRandomEffect(SimpleSeasonalEffectModel effect)
            => new RandomEffect { cost = effect.difficultyCost, name = effect.Name, type = SeasonEffectType.SimplePerk };

        private RandomEffect ToRandomEffect(ConditionalSeasonalEffectModel effect)
            => new RandomEffect { cost = effect.difficultyCost, name = effect.Name, type = SeasonEffectType.Conditional };

        private void CreateRandomSets()
        {
            for (int i = 0; i < tries; i++)
            {
                randomSets.Add(CreateRandomSet());
            }
        }

        private IEnumerable<RandomEffect> CreateRandomSet()
        {
            // If a pool holds fewer effects than the difficulty asks for, Take yields only what is
            // there, so the set comes out smaller.
            var positive = positiveEffects.ShuffleToNew().Take(difficulty.positiveEffects);
            var negative = negativeEffects.ShuffleToNew().Take(difficulty.negativeEffects);
            return positive.Concat(negative);
        }

        private bool ShouldUseDebugEffects()
            => IsDebugMode && (Build.debugSeasonalEffects.Length > 0 ||
                               Build.debugConditionalSeasonalEffects.Length > 0);

        /// <summary>
        /// Debug picks skip the cost range, the budget match, the CanBeDrawn check and the static
        /// perk; they keep config order, with simple effects before conditional ones.
        /// </summary>
        private List<SeasonalEffect> CreateDebugEffects()
        {
            var simpleEffectValues = config.simpleEffects
                                           .Where(e => Build.debugSeasonalEffects.Contains(e.effect));
            var conditionalEffectValues = config.conditionalEffects
                                                .Where(e => Build.debugConditionalSeasonalEffects.Contains(e));
            var effects = simpleEffectValues.Select(ToRandomEffect)
                                            .Concat(conditionalEffectValues.Select(ToRandomEffect));
            return SetToEffects(effects);
        }
    }
}
