/*
 * Asset of tunables for the custom game setup. Integer defaults for reputation, penalty, penalty
 * rate, blight footprint and corruption sit beside FloatOption arrays of matching names, together
 * with caps for villagers, trade towns, seasonal effects and embark goods. Nothing here checks a
 * default index against the length of its array.
 */
using UnityEngine;

namespace Rendania.Model.Configs.CustomGame
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Custom Game")]
    public class CustomGameConfig : SO
    {
        [Header("Reputation")]
        public int reputationDefaultIndex = 1;
        public int reputationPenaltyDefaultIndex = 1;
        public int reputationPenaltyRateDefaultIndex = 1;
        
        public FloatOption[] reputationOptions;
        public FloatOption[] reputationPenaltyOptions;
        public FloatOption[] reputationPenaltyRateOptions;

        [Header("Villagers")]
        public int initialVillagers = 9;
        
        [Header("Villagers")]
        public int maxTradeTowns = 3;
        
        [Header("Seasonal Effects")]
        public int maxSeasonalEffects = 5;
        public int initialPositiveEffectsAmount = 2;

        [Header("Goods")]
        public int maxEmbarkGoodsAmount = 9999;

        [Header("Blight")]
        public bool isBlightActiveDefault = true;
        public int blightFootprintDefaultIndex = 1;
        public int corruptionDefaultIndex = 1;

        public BiomeBlueprintsConfig[] blueprintsConfigs;
        public GoodRef[] embarkGoods;
        public FloatOption[] blightFootprintOptions;
        public FloatOption[] corruptionOptions;
    }

    /// <summary>
    /// One selectable choice: a numeric amount paired with the localized label shown for it.
    /// </summary>
    [System.Serializable]
    public class FloatOption
    {
        public float amount;
        public LocaText label;
    }
}
