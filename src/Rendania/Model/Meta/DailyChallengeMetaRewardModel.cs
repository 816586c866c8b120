/*
 * Perk reward that enables the daily challenge in the meta perks when applied.
 */
using UnityEngine;

namespace Rendania.Model.Meta
{
    [CreateAssetMenu(menuName = "Rendania/Meta Rewards/Daily Challenge")]
    public class DailyChallengeMetaRewardModel : PerkMetaRewardModel
    {
        protected override void Apply() => MetaStateService.Perks.dailyChallengeEnabled = true;
    }
}
