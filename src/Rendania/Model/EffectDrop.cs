/*
 * Pairs an effect with a weight of 1 to 100 for weighted picks through IWeightable.
 */
using System;
using UnityEngine;

namespace Rendania.Model
{
    [Serializable]
    public class EffectDrop : IWeightable<EffectModel>
    {
        public EffectModel effect;
        [Range(1, 100)] public int weight = 1;

        public int Weight => weight;
        public EffectModel Value => effect;
    }
}
