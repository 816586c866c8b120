/*
 * Adds or removes a good in storage when applied. Positive configured amounts store the good, and
 * other amounts remove at most what storage holds. During an active game, meta currencies are
 * scaled by the meta economy service using the biome difficulty, and that scaled amount is also
 * what is displayed and put into the description.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Goods")]
    public class GoodsEffectModel : EffectModel
    {
        [SerializeField]
        private GoodRef good;

        public override bool IsPerk => false;

        /// <summary>
        /// Good name with icon fills {0} and the scaled amount fills {1}.
        /// </summary>
        protected override string FormatedDescription => TryFormat(description.Text, this.good.GetNameWithIcon(), this.GetScaledAmount());

        protected override string GetDescriptionInfo => "{0} - good name, {1} - amount";

        public override bool HasStoredAmount => true;

        public override int GetStoredAmount => SO.StorageService.GetAmount(this.good.Name);

        protected override void OnApply(EffectContextType contextType, int contextId)
        {
            // The branch tests the unscaled configured amount, while the quantity stored or
            // removed is the scaled one; an amount of 0 takes the removal path.
            if (this.good.amount > 0)
            {
                SO.StorageService.GetStorage().Store(this.GetScaledGood());
            }
            else
            {
                SO.StorageService.GetStorage().Remove(new Good(this.good.Name, this.GetMaxAmountToRemove(this.good)));
            }
        }

        /// <summary>
        /// Caps removal at what storage holds: an amount of -5 with 3 in storage removes 3, and
        /// with 8 in storage removes 5.
        /// </summary>
        private int GetMaxAmountToRemove(GoodRef good) => Mathf.Min(Mathf.Abs(this.GetScaledAmount()), SO.StorageService.GetStorage().GetAmount(good.Name));

        public override string GetAmountText() => this.GetScaledAmount().ToString();

        public override int GetIntAmount() => this.GetScaledAmount();

        protected override Sprite GetDefaultIcon() => this.good?.good?.icon;

        protected override Color GetTypeColor() => Settings.RewardColorRawGood;

        public override bool HasImpactOn(BuildingModel building) => false;

        /// <summary>
        /// Outside an active game, or for goods that are not meta currency, the configured amount
        /// is used unchanged.
        /// </summary>
        private int GetScaledAmount()
        {
            if (!this.IsGameActive
             || !SO.MetaEconomyService.IsMetaCurrency(this.good.good))
            {
                return this.good.amount;
            }

            return SO.MetaEconomyService.GetGainFor(this.good, SO.BiomeService.Difficulty);
        }

        /// <summary>
        /// A new Good built from the name and the scaled amount, the same quantity OnApply stores.
        /// </summary>
        public Good GetScaledGood() => new Good(this.good.Name, this.GetScaledAmount());
    }
}
