/*
 * Asset of trade-route tuning: town limits, the extending price and its increase, frame sprites,
 * the fuel good, offer counts and standing levels. It also holds the budget ranges and the base
 * and per-standing factors grouped under the Gen headers.
 */
using System;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Trade Routes Config")]
    public class TradeRoutesConfig : SO
    {
        public int maxTowns = 4;
        public int maxTownDistance = 10;

        public GoodRef extendingPrice;

        [Header("Icons")]
        public Sprite capitalTownFrame;
        public Sprite playerTownFrame;

        [Header("Fuel")]
        public GoodModel fuel;

        [Header("Offers")]
        public int initialOffers = 2;
        public int offersToExtended = 3;
        public int maxOfferAmount = 5;
        public float offerAmountToTravelTimeRatio = 0.5f;
        public int extendingPriceIncrease = 10;

        [Header("Standing Levels")]
        public StandingLevel[] standingLevels;

        /// <summary>
        /// Budgets come as min/max pairs, 0.75 to 1.25 for grade and 0.15 to 0.40 for factor;
        /// nothing here checks that min stays at or below max.
        /// </summary>
        [Header("Gen - Factors")]
        public float minGradeBudget = 0.75f;
        public float maxGradeBudget = 1.25f;
        public float minFactorBudget = 0.15f;
        public float maxFactorBudget = 0.40f;

        [Header("Gen - Values")]
        public float baseGoodAmountInTradeValue = 300f;
        public float basePriceFactor = 1f;
        public float baseFuelFactor = 1f;
        public float baseTravelTimeFactor = 1f;

        [Header("Gen - Values")]
        public float goodAmountPerStandingFactor   = 0.1f;
        public float basePricePerStandingFactor    = 0.1f;
        public float baseFuelPerStandingFactor     = 0.1f;
        public float baseTravelTimePerStandingFactor = 0.1f;
    }

    /// <summary>
    /// One standing tier: the count held in offersToAdvance and the tier's localized label.
    /// </summary>
    [Serializable]
    public class StandingLevel
    {
        public int      offersToAdvance;
        public LocaText label;
    }
}
