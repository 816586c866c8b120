/*
 * Builds the trade offers each trade town shows by picking a wanted good its biome lists and
 * deriving its amount, payment, fuel cost and travel time. Every new offer first draws a fresh
 * total budget and splits it into four random factors held in a shared cache, one each for amount,
 * price, fuel and travel time. The good's trade value (sell value times amount) then drives the
 * price, fuel and time formulas, and town standing raises each of the four results. Offers can be
 * rebuilt for all towns or topped up for one town after its offer count has grown.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.WorldMap;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Services
{
    public class TradeRoutesGenerator : Serviceable
    {
        private TradeRoutesConfig Config => Settings.tradeRoutesConfig;
        /// <summary>
        /// Fixed slots into factorsCache; each of the four values is read only by its own Get...For
        /// method.
        /// </summary>
        private int GoodAmountFactorIndex = 0;
        private int PriceFactorIndex = 1;
        private int FuelFactorIndex = 2;
        private int TravelTimeFactorIndex = 3;
        private float[] factorsCache = new float[4];

        public void RegenerateOffers()
        {
            foreach (var town in StateService.Trade.tradeTowns)
                RegenerateOffersFor(town);
        }

        /// <summary>
        /// Adds offers only from the current count up to the target, so offers already there are
        /// kept; if the town already has enough, nothing is added.
        /// </summary>
        public void GenerateMissingOffersFor(TradeTownState town)
        {
            var amount = GetOffersAmount(town);
            for (int i = town.offers.Count; i < amount; i++)
                town.offers.Add(GenerateNewOffer(town));
        }

        private void RegenerateOffersFor(TradeTownState town)
        {
            // Clearing first means the loop builds the full target count from scratch.
            town.offers.Clear();
            var amount = GetOffersAmount(town);
            for (int i = 0; i < amount; i++)
                town.offers.Add(GenerateNewOffer(town));
        }

        private TownOfferState GenerateNewOffer(TradeTownState town)
        {
            // The factors must be redrawn before the Get...For calls below read them, so each
            // offer gets its own random split.
            RecalculateFactorsCache(GetRandomTotalBudget());
            // Passing the town's current offers keeps the same good from being offered twice in
            // one town.
            var goodModel = GetRandomGoodFor(Settings.GetBiome(town.biome), town.offers);
            var goodAmount = GetGoodAmountFor(goodModel, town);
            // This trade value feeds price, fuel and travel time, so a larger or dearer load costs
            // more fuel, pays more and travels longer.
            var budget = goodModel.tradingSellValue * goodAmount;

            return new TownOfferState()
            {
                townName = town.townName,
                hasStaticName = town.hasStaticName,

                good = new Good(goodModel.Name, goodAmount),
                price = GetPriceFor(budget, town),
                fuel = GetFuelFor(budget, town),
                travelTime = GetTravelTimeFor(budget, town),
            };
        }

        private int GetGoodAmountFor(GoodModel goodModel, TradeTownState town)
        {
            // Amount is set by trade value, not count: with baseGoodAmountInTradeValue 100 and a
            // sell value of 5 the base is 20; standing 2 at 0.1 per level gives 24; factor 0.8
            // gives 19.2, rounded to 19, and never below 1.
            var baseAmount = Config.baseGoodAmountInTradeValue / goodModel.tradingSellValue;
            baseAmount *= 1 + town.standingLevel * Config.goodAmountPerStandingFactor;
            return Mathf.Max(1, Mathf.RoundToInt(baseAmount * factorsCache[GoodAmountFactorIndex]));
        }

        private int GetPriceFor(float goodTradeValue, TradeTownState town)
        {
            // Converts the load's trade value into units of the trade currency before the standing
            // and random factors apply.
            var baseAmount = goodTradeValue / TradeService.GetTradeCurrencyValue();
            baseAmount *= 1 + town.standingLevel * Config.basePricePerStandingFactor;
            return Mathf.Max(1, Mathf.RoundToInt(baseAmount * Config.basePriceFactor * factorsCache[PriceFactorIndex]));
        }

        private int GetFuelFor(float goodTradeValue, TradeTownState town)
        {
            var baseAmount = goodTradeValue / Config.fuel.tradingSellValue;
            baseAmount *= 1 + town.standingLevel * Config.baseFuelPerStandingFactor;
            // Unlike the other three, the fuel factor divides, so a larger drawn fuel factor
            // lowers the fuel cost.
            return Mathf.Max(1, Mathf.RoundToInt((baseAmount * Config.baseFuelFactor) / factorsCache[FuelFactorIndex]));
        }

        private float GetTravelTimeFor(float goodTradeValue, TradeTownState town)
        {
            var time = goodTradeValue * Config.baseTravelTimeFactor;
            time *= 1 + town.standingLevel * Config.baseTravelTimePerStandingFactor;
            // Rounded to a whole number and kept at least 1, even though the result is returned as
            // a float.
            return Mathf.Max(1, Mathf.RoundToInt(time * factorsCache[TravelTimeFactorIndex]));
        }

        private float GetRandomTotalBudget() => RNG.Float(Config.minGradeBudget, Config.maxGradeBudget);

        private void RecalculateFactorsCache(float totalBudget)
        {
            // Draws four values in the factor range, then scales them so their sum equals
            // totalBudget: draws 1, 2, 3, 4 (sum 10) with a budget of 5 give ratio 0.5 and factors
            // 0.5, 1, 1.5, 2.
            for (int i = 0; i < 4; i++)
                factorsCache[i] = RNG.Float(Config.minFactorBudget, Config.maxFactorBudget);
            var ratio = totalBudget / factorsCache.Sum();
            for (int i = 0; i < 4; i++)
                factorsCache[i] *= ratio;
        }

        private GoodModel GetRandomGoodFor(BiomeModel biome, List<TownOfferState> current) => biome
            .wantedGoods
            .Where(wanted => !current.Any(g => g.good.name == wanted.Name))
            .RandomElement();

        /// <summary>
        /// Target offer count per town; each extension bought through bonusRoutes adds one to it.
        /// </summary>
        private int GetOffersAmount(TradeTownState town) => Config.initialOffers + town.bonusRoutes;
    }
}
