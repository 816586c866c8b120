/*
 * Perk reward that enables custom games in the meta perks when applied.
 */
using UnityEngine;

namespace Rendania.Model.Meta
{
    [CreateAssetMenu(menuName = "Rendania/Meta Rewards/Custom Game")]
    public class CustomGameMetaRewardModel : PerkMetaRewardModel
    {
        protected override void Apply() => MetaStateService.Perks.customGameEnabled = true;
    }
}
