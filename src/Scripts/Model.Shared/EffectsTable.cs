using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Tables/Effects Table")]
    public class EffectsTable : SO
    {
        [Tooltip("Min & max amount of effects drawn from the table")]
        public Vector2Int amounts = Vector2Int.one;
        public EffectDrop[] effects = new EffectDrop[0];

        public IEnumerable<EffectModel> GetAllEffects() => effects.Select(e => e.effect);

        public List<EffectModel> GetRandom(System.Random rng) =>
            effects.GetWeightedList<EffectModel, EffectDrop>(DrawAmount(rng), e => true, rng);

        public List<string> GetRandomNames(System.Random rng) => GetRandom(rng).Select(e => e.Name).ToList();

        int DrawAmount(System.Random rng) => Mathf.Min(rng.Next(amounts.x, amounts.y + 1), effects.Length);
    }
}
