/*
 * Adds its Name to the saved list of deposit-on-death effects while applied and takes it out on
 * removal. Deposit, chance and the news settings are read through that registration by code that
 * runs on villager death.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects.Events
{
    /// <summary>
    /// Signals that the deposit should be spawned on villager death.
    /// </summary>
    [CreateAssetMenu(menuName = "Rendania/Effects/Spawn Deposit On Death")]
    public class SpawnDepositOnDeathEffectModel : EffectModel
    {
        public ResourceDepositModel deposit;
        [Range(0f, 1f)] public float chance = 1;
        
        public bool publishNews;
        public LocaText news;

        public override bool IsPerk => true;
        /// <summary>
        /// {0} is the deposit name and {1} is the chance text from GetAmountText.
        /// </summary>
        protected override string FormatedDescription => GetText(description.key, deposit.Name, GetAmountText());
        protected override string GetDescriptionInfo => "{0} - building, {1} - chance in %";

        protected override void OnApply(EffectContextType contextType, int contextId) => SO.StateService.Effects.spawnDepositOnDeathEffects.Add(Name);
        protected override void OnRemove(EffectContextType contextType, int contextId) => SO.StateService.Effects.spawnDepositOnDeathEffects.Remove(Name);
        /// <summary>
        /// The chance, kept between 0 and 1, is shown as a percentage; a positive value gets an
        /// explicit plus sign before the percentage sign.
        /// </summary>
        public override string GetAmountText() => $"{chance.RoundToPerc():+0;-0;}{GetPercentageSign()}";
        public override float GetFloatAmount() => chance;
        protected override Sprite GetDefaultIcon() => overrideIcon;
        protected override Color GetTypeColor() => Settings.RewardColorCommonNegative;
        public override bool HasImpactOn(BuildingModel building) => false;
        private bool HasUnsupportedSize() => deposit != null && deposit.size != Vector2Int.one;
    }
}
