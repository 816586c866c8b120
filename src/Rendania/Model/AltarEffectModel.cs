/*
 * Asset data for an altar offer: an effect that may be null, its upgraded effect, and two prices.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Altar Effect")]
    public class AltarEffectModel : SO
    {
        [AllowedNull] public EffectModel regularEffect;
        public EffectModel upgradedEffect;
        public int metaPrice;
        public int villagersPrice;
    }
}
