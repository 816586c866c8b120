/*
 * Defines a challenge modifier asset wrapping one effect, with lists of excluded modifiers and
 * biomes and an optional required race. Its preview text and icon come from that effect.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Challange Modifier")]
    public class ChallangeModifierModel : SO
    {
        public bool inCustomMode = true;
        public bool isEarlyEffect;
        public EffectModel effect;
        public ChallangeModifierModel[] toExclude;
        public  Rendania.WorldMap.BiomeModel[] excludeOnBiomes;
        [AllowedNull] public RaceModel requiredRace;

        /// <summary>
        /// Both Preview and Icon yield null when no effect is assigned.
        /// </summary>
        public string Preview => effect?.Description;
        public Sprite Icon => effect?.GetIcon();
    }
}
