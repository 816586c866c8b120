/*
 * Asset that gathers season settings: an optional new-year resolve effect, the season rewards
 * list, three groups of seasonal effects, and durations for drizzle, clearance and storm.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Seasons")]
    public class SeasonsConfig : SO
    {
        /// <summary>
        /// Marked AllowedNull, so the asset may leave this effect unassigned.
        /// </summary>
        [AllowedNull] public ResolveEffectModel newYearEffect;

        public List<SeasonRewardModel> SeasonRewards;

        public SimpleSeasonalEffectModel[] simpleStaticEffects;
        public SimpleSeasonalEffectModel[] simpleEffects;
        public ConditionalSeasonalEffectModel[] conditionalEffects;

        public float DrizzleTime = 60f;
        public float ClearanceTime = 60f;
        public float StormTime = 20f;
    }
}
