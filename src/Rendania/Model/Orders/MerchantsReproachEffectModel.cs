/*
 * Perk effect that lowers the trade progress offset by a fixed amount each time it is applied.
 */
using Rendania.Buildings;
using Rendania.Model.Effects;
using UnityEngine;

namespace Rendania.Model.Orders
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Merchants Reproach")]
    public class MerchantsReproachEffectModel : EffectModel
    {
        [Range(0, 1000)] public int amount;

        public override bool IsPerk => true;

        protected override void OnApply(EffectContextType contextType, int contextId)
        {
            // Nothing caps repeats, so two applications with amount 100 lower the offset by 200.
            StateService.Trade.progressOffset -= amount;
        }

        public override string GetAmountText() => null;
        protected override Sprite GetDefaultIcon() => overrideIcon;
        protected override Color GetTypeColor() => Settings.RewardColorProductionSpeed;
        /// <summary>
        /// Reports no impact on any building.
        /// </summary>
        public override bool HasImpactOn(BuildingModel building) => false;
    }
}
