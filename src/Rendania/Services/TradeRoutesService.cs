/*
 * Runs the trade route loop: players accept town offers by paying goods and fuel, each accepted
 * offer becomes a route whose progress grows every frame, and finished routes are collected for
 * payment. Loading builds trade state only if none exists, then hooks per-frame updates,
 * regeneration of all offers on each season change, and a reset of the unseen-completion counter
 * when the trade routes popup closes. Each collected route adds to its town's standing, and each
 * level raises that town's later offers through the generator. Players can also pay to extend a
 * town's offer count, with the price growing per extension. Subjects report collections, accepted
 * offers, extensions and standing level-ups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using Rendania.WorldMap;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Services
{
    public partial class TradeRoutesService : GameService, ITradeRoutesService
    {
        public Subject<RouteState> OnRouteCollected { get; } = new Subject<RouteState>();
        public Subject<TownOfferState> OnOfferAccepted { get; } = new Subject<TownOfferState>();
        public Subject<TradeTownState> OnOfferExtended { get; } = new Subject<TradeTownState>();
        public Subject<TradeTownState> OnStandingLeveledUp { get; } = new Subject<TradeTownState>();

        private readonly TradeRoutesGenerator generator = new TradeRoutesGenerator();
        private List<TradeTownState> TradeTowns => StateService.Trade.tradeTowns;
        private List<RouteState> Routes => StateService.Trade.routes;
        private TradeRoutesConfig Config => Settings.tradeRoutesConfig;


        protected override IService[] GetDependencies() => new IService[] { StateService };

        protected override UniTask OnLoading()
        {
            // Runs before the subscriptions so the per-frame update never sees missing trade
            // state.
            EnsureState();

            RXService.EveryUpdate()
                .Subscribe(_ => Update())
                .AddTo(destroyDisposables);

            CalendarService.OnSeasonChanged
                .Subscribe(_ => RegenerateOffers())
                .AddTo(destroyDisposables);

            GameBlackboardService.TradeRoutesPopupClosed
                .Subscribe(_ => ResetUnseenCompletedTradeRoutes())
                .AddTo(destroyDisposables);

            return base.OnLoading();
        }

        private void EnsureState()
        {
            // Existing state, such as from a loaded save, keeps its towns and offers; only new
            // state gets freshly generated offers.
            if (TradeTowns != null)
                return;

            CreateState();
            RegenerateOffers();
        }

        private void RegenerateOffers() => generator.RegenerateOffers();

        private TradeTownState CreateTradeRoutes(WorldCityState city)
        {
            // A city town starts at standing 0 with the first level's threshold, and its distance
            // is measured from the player's current world map field.
            var field = WorldStateService.GetField(city.field);
            return new TradeTownState()
            {
                townName = field.name,
                hasStaticName = field.hasStaticName,
                biome = field.biome,
                standingLevel = 0,
                offersForLevelUp = Config.standingLevels[0].offersToAdvance,
                distance = WorldMapUtils.CubicDistanceTo(field.field, GetCurrentWorldField()),
            };
        }

        private TradeTownState CreateTradeRoutes(FactionState faction)
        {
            // A faction town takes its name from the faction's in-progress town name key, which is
            // why hasStaticName is forced true.
            var field = WorldStateService.GetField(faction.targetField);
            return new TradeTownState()
            {
                townName = Settings.GetFaction(faction.model).inProgressTownName.key,
                hasStaticName = true,
                biome = field.biome,
                bonusRoutes = 0,
                faction = faction.model,
                offersForLevelUp = Config.standingLevels[0].offersToAdvance,
                distance = WorldMapUtils.CubicDistanceTo(field.field, GetCurrentWorldField()),
            };
        }

        private void Update() => UpdateActiveRoutes();

        private void UpdateActiveRoutes()
        {
            foreach (var route in Routes)
            {
                // While trading is blocked, routes stop advancing, but ones already finished can
                // still be auto-collected below.
                if (!TradeService.IsTradingBlocked())
                    UpdateRoute(route);
            }

            // Walks backwards because Collect removes the route from Routes, which would skip
            // elements in a forward loop.
            for (int i = Routes.Count - 1; i >= 0; i--)
            {
                if (CanCollect(Routes[i]) && IsAutoCollectEnabled())
                    Collect(Routes[i]);
            }
        }

        private void UpdateRoute(RouteState route)
        {
            if (route.progress >= 1)
                return;

            // Progress runs 0 to 1: with travelTime 60, speed 1 and a 0.5 s frame it grows by
            // about 0.0083; the speed effect scales it and Clamp01 stops it at 1.
            var timeCompletePerSecond = 1f / route.travelTime;
            route.progress = Mathf.Clamp01(route.progress + Serviceable.GameTimeService.DeltaTime * timeCompletePerSecond * EffectsService.GetTradeRoutesSpeed());
        }

        /// <summary>
        /// Requiring the route to still be in Routes stops one route from being collected twice.
        /// </summary>
        public bool CanCollect(RouteState route) => route.progress >= 1 && Routes.Contains(route);

        private bool IsAutoCollectEnabled() => StateService.Prefs.autoCollectTradeRoutes;

        public void Collect(RouteState state)
        {
            if (DebugModes.Assertions)
                Assert.IsTrue(CanCollect(state));

            Log.Info($"[TR] Collect route to {state.townName} with {state.price} as payment");

            // Payment goes to storage before the route is removed and standing credited to the
            // town matched by name.
            StorageService.Main.Store(state.price);
            Routes.Remove(state);
            UpdateStanding(GetTownFor(state));

            TradeService.TradeRouteCompleted(state.good, state.price);
            StatsService.TradeRouteCollected();

            // Only auto-collected routes count as unseen, since the player did not collect them by
            // hand; the counter resets when the popup closes.
            if (IsAutoCollectEnabled())
                StateService.Trade.unseenCompletedTradeRoutes++;

            OnRouteCollected.OnNext(state);
        }

        private void UpdateStanding(TradeTownState town)
        {
            if (town.isMaxStanding)
                return;

            town.currentStandingOffers++;
            // Level-up fires when the count reaches the threshold exactly; LevelUp then sets the
            // count back to 0.
            if (town.currentStandingOffers == town.offersForLevelUp)
                LevelUp(town);
        }

        private void LevelUp(TradeTownState town)
        {
            town.standingLevel++;
            town.currentStandingOffers = 0;
            // Max standing is the last index of standingLevels: with 4 levels, reaching level 3
            // sets it, and offersForLevelUp is not read from beyond the array.
            town.isMaxStanding = town.standingLevel >= Config.standingLevels.Length - 1;
            if (!town.isMaxStanding)
                town.offersForLevelUp = Config.standingLevels[town.standingLevel].offersToAdvance;
            OnStandingLeveledUp.OnNext(town);
        }

        public void AcceptOffer(TownOfferState state)
        {
            if (DebugModes.Assertions)
                Assert.IsTrue(CanAccept(state));

            // Marked accepted first so CanAccept rejects the same offer again; goods and fuel are
            // taken as full amounts including effects.
            state.accpeted = true;
            StorageService.Main.Remove(GetFullGood(state));
            StorageService.Main.Remove(GetFullFuel(state));
            Routes.Add(CreateNewRoute(state));
            StatsService.TradeRouteStarted();

            OnOfferAccepted.OnNext(state);
        }

        private RouteState CreateNewRoute(TownOfferState offer)
        {
            // The route keeps the full amounts and effect-adjusted price at acceptance, so later
            // effect changes do not alter it.
            return new RouteState()
            {
                good = GetFullGood(offer),
                fuel = GetFullFuel(offer),
                townName = offer.townName,
                hasStaticName = offer.hasStaticName,
                startTime = Serviceable.GameTime,
                price = GetFullPrice(offer),
                travelTime = GetFullTravelTime(offer),
            };
        }

        public bool CanAccept(TownOfferState state) =>
            !state.accpeted
            && HaveEnoughGoodsFor(state)
            && HaveEnoughFuelFor(state)
            && !HasReachedLimit();

        public bool CanAcceptAnyAmount(TownOfferState state) =>
            !state.accpeted
            && HaveEnoughGoodsFor(state)
            && HaveEnoughFuelFor(state)
            && !HasReachedLimit();

        public bool HaveEnoughGoodsFor(TownOfferState state) =>
            StorageService.Main.IsAvailable(GetFullGood(state));

        public bool HaveEnoughGoodsFor(TownOfferState state, int amount) =>
            StorageService.Main.IsAvailable(state.good * amount);

        public bool HaveEnoughFuelFor(TownOfferState state) =>
            StorageService.Main.IsAvailable(GetFullFuel(state));

        public bool HaveEnoughFuelFor(TownOfferState state, int amount) =>
            StorageService.Main.IsAvailable(GetFullFuel(state, amount));

        public bool HasReachedLimit() => GetSlotsLeft() <= 0;

        /// <summary>
        /// Free slots are the effect-granted route limit minus active routes; zero or below blocks
        /// new routes.
        /// </summary>
        public int GetSlotsLeft() => EffectsService.GetTradeRoutesAmount() - Routes.Count;

        private TradeTownState GetTownFor(RouteState route) => TradeTowns.Find(t => t.townName == route.townName);

        public Good GetOfferExtendingPrice(TradeTownState state) =>
            new Good(Config.extendingPrice.Name, GetExtendingPriceAmount(state));

        /// <summary>
        /// Price grows with each extension: base 10, increase 5 and 2 bonus routes give 20.
        /// </summary>
        private int GetExtendingPriceAmount(TradeTownState state) =>
            Config.extendingPrice.amount + Config.extendingPriceIncrease * state.bonusRoutes;

        public bool ReachedMaxOffers(TradeTownState state) =>
            state.bonusRoutes >= Config.offersToExtended;

        public void ExtendOffer(TradeTownState state)
        {
            if (DebugModes.Assertions)
                Assert.IsTrue(CanExtendOffer(state));

            StorageService.Main.Remove(GetOfferExtendingPrice(state));
            // Raising bonusRoutes first raises the generator's target count, so the call below
            // adds offers for the new slot.
            state.bonusRoutes += 1;
            generator.GenerateMissingOffersFor(state);

            OnOfferExtended.OnNext(state);
        }

        public bool CanExtendOffer(TradeTownState state) =>
            !ReachedMaxOffers(state) && StorageService.Main.IsAvailable(GetOfferExtendingPrice(state));

        public string GetStandingLabelFor(TradeTownState state) => Config.standingLevels[state.standingLevel].label.Text;
        private Vector3Int GetCurrentWorldField() => StateService.Conditions.worldMapField;
        public Good GetFullGood(TownOfferState state) => state.good * state.amount;
        public Good GetFullPrice(TownOfferState state) => GetFullPrice(state, state.amount);

        public Good GetFullPrice(TownOfferState state, int amount) =>
                EffectsService.GetTradeRoutesRewards(new Good(Settings.tradeCurrency.Name, state.price)) * amount;

        public Good GetFullFuel(TownOfferState state) => GetFullFuel(state, state.amount);

        public Good GetFullFuel(TownOfferState state, int amount) =>
                EffectsService.GetTradeRoutesFuel(new Good(Config.fuel.Name, state.fuel)) * amount;

        public float GetFullTravelTime(TownOfferState state) =>
            state.travelTime * (1 + (state.amount - 1) * Config.offerAmountToTravelTimeRatio);

        public int CountRoutesToCollect() => Routes.Count(CanCollect);

        public int CountMaxRoutesToStart()
        {
            if (HasReachedLimit())
                return 0;

            // Capped by free slots, since every acceptable offer still needs a route slot.
            var anyAmountCount = TradeTowns.Sum(t => t.offers.Count(CanAcceptAnyAmount));
            return Mathf.Min(GetSlotsLeft(), anyAmountCount);
        }

        private void ResetUnseenCompletedTradeRoutes() => StateService.Trade.unseenCompletedTradeRoutes = 0;

        public int CountUnseenCompletedTradeRoutes() => StateService.Trade.unseenCompletedTradeRoutes;
    }
}
