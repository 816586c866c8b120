/*
 * Perk reward that enables goals in the meta perks when applied.
 */
using UnityEngine;

namespace Rendania.Model.Meta
{
    [CreateAssetMenu(menuName = "Rendania/Meta Rewards/Goals")]
    public class GoalsMetaRewardModel : PerkMetaRewardModel
    {
        protected override void Apply() => MetaStateService.Perks.goalsEnabled = true;
    }
}
