/*
 * Perk reward that unlocks factions through the meta perks service when applied.
 */
using UnityEngine;

namespace Rendania.Model.Meta
{
    [CreateAssetMenu(menuName = "Rendania/Meta Rewards/Factions")]
    public class FactionsMetaRewardModel : PerkMetaRewardModel
    {
        protected override void Apply() => MetaPerksService.UnlockFactions();
    }
}
