/*
 * Holds resolve tuning and maps a resolve value to a leaving-time ratio through an ordered list of
 * tiers.
 */
using UnityEngine;

namespace Rendania.Model.Configs {
    [CreateAssetMenu(menuName = "Rendania/Configs/Resolve")]
    public class ResolveConfig : SO {
        [Header("Leaving")]
        public float minResolveToLeave;

        public float minResolveForWarningColor = .2f;
        public float leavingProgressCooldown = 60;
        public float baseLeavingTime = 60;

        [SerializeField] LeavingTier[] leavingTiers;

        [Header("Effects")]
        public ResolveEffectModel favoringPenalty;

        public ResolveEffectModel noFirePenalty;

        [Header("Favoring")]
        public float favoringCooldown;

        public ResolveEffectModel favoringEffect;

        [Header("Categories")]
        public NeedCategoryModel foodCategory;

        [AllowedNull] public ResolveEffectModel burningFireEffect;

        [Header("Debug")]
        public bool debugResolveValues;

        /// <summary>
        /// Scans the tiers from last to first and returns the first whose threshold is above
        /// resolve, else tier 0. With tiers {10, 1} then {5, 2}, resolve 3 gives 2, resolve 7 gives
        /// 1, and resolve 12 falls through to tier 0 and gives 1. The array must be non-null and
        /// hold at least one tier, or the length check or the fallback index throws.
        /// </summary>
        public float GetLeavingRatio(float resolve) {
            for (var i = leavingTiers.Length - 1; i >= 0; i--)
                if (resolve < leavingTiers[i].resolve)
                    return leavingTiers[i].leavingTimeRatio;

            return leavingTiers[0].leavingTimeRatio;
        }

        /// <summary>
        /// Private and nested, so tiers are reachable only through GetLeavingRatio.
        /// </summary>
        [System.Serializable]
        class LeavingTier {
            public float resolve;
            public float leavingTimeRatio;
        }
    }
}
