/*
 * Perk reward that turns on consumption control in the meta perks when applied.
 */
using UnityEngine;

namespace Rendania.Model.Meta
{
    [CreateAssetMenu(menuName = "Rendania/Meta Rewards/Consumption Control")]
    public class ConsumptionControlMetaRewardModel : PerkMetaRewardModel
    {
        protected override void Apply() => MetaStateService.Perks.consumptionControlEnabled = true;
    }
}
