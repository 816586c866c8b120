/*
 * Reputation thresholds, penalty rates and reward pick counts for a biome.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Biome Reputation")]
    public class BiomeReputationConfig : SO
    {
        /// <summary>
        /// Converts the per-second penalty to a per-minute value with two decimals: the default
        /// .0034 times 60 is 0.204, shown as "0.20".
        /// </summary>
        string ReputationPenaltyPerMin => (reputationPenaltyPerSec * 60).ToString("0.00");
        public int   reputationToWin                = 12;
        public int   reputationPenaltyToLoose       = 12;
        public float   reputationPenaltyPerSec        = .0034f;
        public float baseGracePeriod = 0;
        public int   baseReputationRewardsPicks     = 3;
        public int   initialReputationRewards       = 3;
        public int   reputationPenaltyPerReputation = -1;
    }
}
