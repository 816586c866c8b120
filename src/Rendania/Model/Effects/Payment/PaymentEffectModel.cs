/*
 * Charges a good when applied and triggers a penalty when stock runs short. OnApply multiplies the
 * payment count from the PaymentModel strategy by costPerPayment.amount. It removes that total
 * from main storage only if enough is held; otherwise nothing is taken and the penalty effect is
 * applied penaltyAmount times.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects.Payment
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Payment")]
    public class PaymentEffectModel : EffectModel
    {
        [Header("Payment")]
        public PaymentModel payment;
        public GoodRef costPerPayment;
        public int penaltyAmount;
        public EffectModel penalty;
        public bool showEffectAsPerk;
        public bool removePenaltyOnRemove;

        public override bool IsPerk => false;
        protected override string FormatedDescription => TryFormat(description.Text, costPerPayment.GetNameWithIcon(), costPerPayment.amount);
        protected override string GetDescriptionInfo => "{0} - good name, {1} - amount";

        protected override void OnApply(EffectContextType contextType, int contextId)
        {
            // Example: a strategy returning 3 and a cost of 5 give 15. With 15 or more in storage
            // all 15 are removed; with 14, nothing is removed and the penalty is applied instead.
            int totalAmount = payment.CalculateAmountToPay() * costPerPayment.amount;
            if (SO.StorageService.GetAmount(costPerPayment.Name) >= totalAmount) {
                SO.StorageService.Main.Remove(new Good(costPerPayment.Name, totalAmount));
            } else {
                for (var i = 0; i < penaltyAmount; i++) {
                    ApplyEffect();
                }
            }
        }

        private void ApplyEffect()
        {
            // The flag decides whether the penalty is applied as a regular effect or consumed as a
            // non-perk; both use no context.
            if (showEffectAsPerk) {
                penalty.Apply(EffectContextType.None, 0);
            } else {
                penalty.ConsumeAsNonPerk(EffectContextType.None, 0);
            }
        }

        protected override void OnRemove(EffectContextType contextType, int contextId)
        {
            // Removing this effect also removes the penalty only when removePenaltyOnRemove is
            // set.
            if (removePenaltyOnRemove) {
                penalty.Remove(EffectContextType.None, 0);
            }
        }

        public override string GetAmountText() => costPerPayment.amount.ToString();
        public override int GetIntAmount() => costPerPayment.amount;
        protected override Sprite GetDefaultIcon() => costPerPayment?.good?.icon;
        protected override Color GetTypeColor() => Settings.RewardColorCommonNegative;
        public override bool HasImpactOn(BuildingModel building) => false;
    }

    /// <summary>
    /// Strategy for how many times costPerPayment is charged; the subclasses base it on a flat
    /// value, the villager count or the current year.
    /// </summary>
    public abstract class PaymentModel : Services.Serviceable
    {
        public abstract int CalculateAmountToPay();
    }
}
