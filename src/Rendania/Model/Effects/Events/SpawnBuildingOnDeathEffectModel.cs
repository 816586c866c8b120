/*
 * Adds its Name to the saved list of spawn-on-death effects while applied and takes it out on
 * removal. Building, chance and the news settings are read through that registration by code that
 * runs on villager death.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects.Events
{
    /// <summary>
    /// Signals that the building should be spawned on villager death.
    /// </summary>
    [CreateAssetMenu(menuName = "Rendania/Effects/Spawn Building On Death")]
    public class SpawnBuildingOnDeathEffectModel : EffectModel
    {
        public BuildingModel building;
        [Range(0f, 1f)] public float chance = 1;
        
        public bool publishNews;
        public LocaText news;

        public override bool IsPerk => true;
        /// <summary>
        /// {0} is the building name and {1} is the chance text from GetAmountText, matching
        /// GetDescriptionInfo.
        /// </summary>
        protected override string FormatedDescription => GetText(description.key, building.Name, GetAmountText());
        protected override string GetDescriptionInfo => "{0} - building, {1} - chance in %";

        protected override void OnApply(EffectContextType contextType, int contextId) => SO.StateService.Effects.spawnBuildingOnDeathEffects.Add(Name);
        protected override void OnRemove(EffectContextType contextType, int contextId) => SO.StateService.Effects.spawnBuildingOnDeathEffects.Remove(Name);
        /// <summary>
        /// The chance, kept between 0 and 1, is shown as a percentage; a positive value gets an
        /// explicit plus sign before the percentage sign.
        /// </summary>
        public override string GetAmountText() => $"{chance.RoundToPerc():+0;-0;}{GetPercentageSign()}";
        public override float GetFloatAmount() => chance;
        protected override Sprite GetDefaultIcon() => overrideIcon;
        protected override Color GetTypeColor() => Settings.RewardColorCommonNegative;
        public override bool HasImpactOn(BuildingModel building) => false;
        private bool HasUnsupportedSize() => building != null && building.size != Vector2Int.one;
    }
}
