/*
 * Accumulated meta progression bonuses: integer modifiers, float bonus rates, the unlocked hub
 * count and feature flags, grouped under the section comments. Every field starts at zero or false
 * except unlockedHubs, which starts at 1.
 */
namespace Rendania.Model.State
{
    public class MetaPerksState
    {
        // Modifiers
        public int bonusReputationRewardsPicks;
        public int bonusPreparationPoints;
        public int bonusSeasonRewardsAmount;
        public int bonusCaravans;
        public int bonusTradeRoutesLimit;
        public int bonusCapitalVision;
        public int bonusTownsVision;
        public int bonusEmbarkRange;
        public int bonusTraderMerchSlots;
        public int rawDepositsChargesBonus;
        public int globalBuildingStorageBonus;
        public int bonusCornerstonesRerolls;
        public int bonusGracePeriod;
        public int globalCapacityBonus;
        public int bonusFarmArea;

        // Bonus rates
        public float currencyMultiplayer;
        /// <summary>
        /// None of the rates has an initializer, so each begins at 0, including currencyMultiplayer
        /// above.
        /// </summary>
        public float tradersIntervalBonusRate;
        public float traderSellPriceBonusRates;
        public float traderMerchandisePriceBonusRates;
        public float reputationPenaltyBonusRate;
        public float globalSpeedBonusRate;
        public float fuelConsumptionBonusRate;
        public float newcommersGoodsBonusRate;
        public float globalProductionSpeedBonusRate;
        public float hearthSacraficeTimeBonusRate;
        public float farmingBonusRate;
        public float constructionSpeedBonusRate;
        public float relicsWorkingSpeedBonusRate;
        public float bonusEmbarkGoodsAmount;
        public float globalExtraProductionChanceBonus;
        public float grassAmountBonusRatio;

        // Hubs
        public int unlockedHubs                       = 1;

        // Unlockables
        public bool tradeRoutesEnabled;
        /// <summary>
        /// Plain flags; nothing in this class derives them from the modifiers or rates.
        /// </summary>
        public bool timedOrdersEnabled;
        public bool consumptionControlEnabled;
        public bool dailyChallengeEnabled;
        public bool customGameEnabled;
        public bool reputationRewardsRerollEnabled;
        public bool goalsEnabled;
        public bool factionsEnabled;
        public bool rainpunkEnabled;
    }
}
