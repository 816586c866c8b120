/*
 * Weighted table of effect drops that can list every effect it holds, or draw a random set of
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Tables/Effects Table")]
    public class EffectsTable : WeightedTable
    {
        public EffectDrop[] effects = new EffectDrop[0];

        public IEnumerable<EffectModel> GetAllEffects() => effects.Select(e => e.effect);

        /// <summary>
        /// DrawAmount gets the entry count and decides how many effects to draw. The filter accepts
        /// every entry. The same rng drives both steps.
        /// </summary>
        public List<EffectModel> GetRandom(System.Random rng) =>
            effects.GetWeightedList<EffectModel, EffectDrop>(DrawAmount(rng, effects.Length), e => true, rng);

        /// <summary>
        /// Performs the same draw as GetRandom, but returns the effects' names.
        /// </summary>
        public List<string> GetRandomNames(System.Random rng) => GetRandom(rng).Select(e => e.Name).ToList();
    }
}
