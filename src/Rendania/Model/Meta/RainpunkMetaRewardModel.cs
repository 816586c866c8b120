/*
 * Perk reward that enables rainpunk in the meta perks when applied.
 */
using UnityEngine;

namespace Rendania.Model.Meta
{
    [CreateAssetMenu(menuName = "Rendania/Meta Rewards/Rainpunk")]
    public class RainpunkMetaRewardModel : PerkMetaRewardModel
    {
        protected override void Apply() => MetaStateService.Perks.rainpunkEnabled = true;
    }
}
