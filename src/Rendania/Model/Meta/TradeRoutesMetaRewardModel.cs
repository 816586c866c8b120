/*
 * Perk reward that enables trade routes in the meta perks when applied.
 */
using UnityEngine;

namespace Rendania.Model.Meta
{
    [CreateAssetMenu(menuName = "Rendania/Meta Rewards/Trade Routes")]
    public class TradeRoutesMetaRewardModel : PerkMetaRewardModel
    {
        protected override void Apply() => MetaStateService.Perks.tradeRoutesEnabled = true;
    }
}
