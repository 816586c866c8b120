/*
 * Perk reward that enables rerolling of reputation rewards in the meta perks when applied.
 */
using UnityEngine;

namespace Rendania.Model.Meta
{
    [CreateAssetMenu(menuName = "Rendania/Meta Rewards/Reputation Rewards Reroll")]
    public class ReputationRewardsRerollMetaRewardModel : PerkMetaRewardModel
    {
        protected override void Apply() => MetaStateService.Perks.reputationRewardsRerollEnabled = true;
    }
}
