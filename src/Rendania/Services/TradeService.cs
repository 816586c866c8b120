/*
 * Runs the trader cycle. A polling loop plans the next visit from the score range and rolls its
 * effects and goods, then decides arrival and departure, while a per-frame loop advances travel
 * progress. All visit data sits in the shared trade state: visit stays non-null from planning
 * until Leave, and lastArrival > lastDeparture means a trader is present. Trades move goods
 * between village storage and the visit's stock, record stats and publish sold and bought values
 * through Rx subjects. Force arrival jumps travel progress, and a reputation penalty that grows
 * with each use is charged when the trader arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using Rendania.Model.Trade;
using Rendania.Services.Trade;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Services {

public class TradeService : GameService, ITradeService {

    /// <summary>
    /// Period passed to RXService.Interval for SlowUpdate; travel progress is advanced every frame
    /// instead.
    /// </summary>
    const float slowUpdateInterval = 0.1f;

    public IObservable<TraderModel> OnTraderArrived { get { return traderArrivedSubject; } }
    public IObservable<TraderModel> OnTraderDepartured { get { return traderDeparturedSubject; } }
    /// <summary>
    /// Forwards the assault manager's subject, so assault events are raised by
    /// TraderAssaultManager, not by this service.
    /// </summary>
    public IObservable<TraderModel> OnTraderAssaulted { get { return assaultManager.traderAssaultedSubject; } }
    public IObservable<float> OnMerchandiseSold { get { return merchandiseSoldSubject; } }
    public IObservable<float> OnMerchandiseBought { get { return merchandiseBoughtSubject; } }
    public IObservable<Good> OnGoodSold { get { return goodSoldSubject; } }

    readonly Subject<TraderModel> traderArrivedSubject = new Subject<TraderModel>();
    readonly Subject<TraderModel> traderDeparturedSubject = new Subject<TraderModel>();
    readonly Subject<float> merchandiseSoldSubject = new Subject<float>();
    readonly Subject<float> merchandiseBoughtSubject = new Subject<float>();
    readonly Subject<Good> goodSoldSubject = new Subject<Good>();

    readonly TradeCalculator calculator = new TradeCalculator();
    readonly TraderAssaultManager assaultManager = new TraderAssaultManager();

    /// <summary>
    /// These properties resolve through Serviceable on each access rather than caching the objects.
    /// </summary>
    TradeState State { get { return Serviceable.StateService.Trade; } }
    TradeConfig Config { get { return Serviceable.Biome.trade; } }
    Storage Storage { get { return Serviceable.StorageService.GetStorage(); } }

    protected override IService[] GetDependencies() {
        return new IService[] { Serviceable.MapGenerationService, Serviceable.StateService, Serviceable.EffectsService };
    }

    protected override UniTask OnLoading() {
        SetUpSlowUpdate();
        PrepareForEvents();
        return base.OnLoading();
    }

    void SetUpSlowUpdate() {
        // Travel progress runs every frame because it integrates Time.deltaTime, while planning
        // and the arrive/leave checks only need the coarser interval.
        Serviceable.RXService.Interval(slowUpdateInterval).Subscribe(SlowUpdate).AddTo(destroyDisposables);
        Serviceable.RXService.EveryUpdate().Subscribe(UpdateTravelProgress).AddTo(destroyDisposables);
    }

    void PrepareForEvents() {
        // The Where filter matters: Leave reads GetCurrentTrader, which needs State.visit, so a
        // blocked signal with no trader present is ignored.
        Serviceable.GameBlackboardService.OnTraderBlocked
            .Where(_ => IsTraderInTheVillage())
            .Subscribe(ForceTraderDeparture).AddTo(destroyDisposables);
    }

    /// <summary>
    /// Order matters: a visit planned on this tick is checked for arrival at once, and an arrival
    /// recorded here is checked for leaving straight after it.
    /// </summary>
    void SlowUpdate() {
        UpdateNextVisit();
        CheckForArriving();
        CheckForLeaving();
    }

    #region Arrival

    void UpdateNextVisit() {
        // Only one visit exists at a time; it stays in State.visit both while travelling and while
        // staying in the village.
        if (State.visit != null) {
            return;
        }

        // Null when the score is below every range's minimum or no trader qualifies, so planning
        // retries on the next tick.
        TraderModel nextTrader = FindNextPossibleTrader(GetRangeForCurrentScore());
        if (nextTrader == null) {
            return;
        }

        State.visit = CreateVisit(nextTrader);
    }

    TraderModel FindNextPossibleTrader(TradersRange range) {
        if (range == null) {
            return null;
        }

        // Drops traders whose names are in assaultedTraders and traders not unlocked in meta
        // content.
        TraderChance[] weights = range.weights
            .Where(chance => IsAlive(chance.Value) && IsUnlocked(chance.Value))
            .ToArray();
        // A sole candidate is returned directly, skipping the IsNotLast predicate, so it may come
        // back twice in a row.
        if (weights.Length == 1) {
            return weights.First().Value;
        }

        return weights.GetWeightedRandomOrDefault(predicate: IsNotLast);
    }

    bool IsNotLast(TraderModel trader) {
        return trader.Name != State.lastTrader;
    }

    bool IsAlive(TraderModel trader) {
        return !State.assaultedTraders.Contains(trader.Name);
    }

    bool IsUnlocked(TraderModel trader) {
        return Serviceable.MetaStateService.Content.traders.Contains(trader.Name);
    }

    /// <summary>
    /// Scans from the last range down and returns the first whose minCityScore the score reaches.
    /// With minimums 0, 10, 25 and score 12, index 2 fails and index 1 is returned.
    /// </summary>
    TradersRange GetRangeForCurrentScore() {
        for (int i = Config.ranges.Length - 1; i >= 0; i--) {
            if (GetScore() >= Config.ranges[i].minCityScore) {
                return Config.ranges[i];
            }
        }
        return null;
    }

    TraderVisitState CreateVisit(TraderModel trader) {
        return new TraderVisitState {
            trader = trader.Name,
            effects = GetRandomEffects(trader),
            goods = GetOfferedGoods(trader),
            travelStartTime = Serviceable.GameTime,
            travelRawDuration = trader.arrivalTime
        };
    }

    /// <summary>
    /// Draws the count given by EffectsService from the weighted merchandise, keeps only drawable
    /// effects, and sorts them by currency value ascending. Each name maps to false, meaning not
    /// yet bought; RemoveEffectFromOffer flips it to true.
    /// </summary>
    Dictionary<string, bool> GetRandomEffects(TraderModel trader) {
        return trader.merchandise
            .GetWeightedList(Serviceable.EffectsService.GetTraderMerchsAmount(trader), IsUnlocked)
            .OrderBy(GetValueInCurrency)
            .ToDictionary(r => r.Name, r => false);
    }

    bool IsUnlocked(EffectModel effect) {
        return effect.CanBeDrawn();
    }

    Good[] GetOfferedGoods(TraderModel trader) {
        List<Good> goods = trader.guaranteedOfferedGoods.ToGoodsList();
        // Guaranteed goods count toward the total. With a roll of 5, 4 offered goods and 1
        // guaranteed, min(5,4)-1 = 3 extra draws; a negative result skips the loop.
        int toAmount = Mathf.Min(trader.goodsAmount.Random(), trader.offeredGoods.Length) - goods.Count;
        for (int i = 0; i < toAmount; i++) {
            goods.Add(trader.offeredGoods.GetWeightedRandom(goods));
        }
        return goods.ToArray();
    }

    /// <summary>
    /// Arrival needs no trader present and trade not blocked by effects.
    /// </summary>
    void CheckForArriving() {
        if (IsTraderInTheVillage()) {
            return;
        }

        if (IsTradingBlocked()) {
            return;
        }

        if (ShouldArrive()) {
            // ShouldArrive has already confirmed State.visit is non-null, so GetNextTrader returns
            // the planned trader here.
            Arrive(GetNextTrader());
        }
    }

    #endregion

    #region Progress

    /// <summary>
    /// Adds deltaTime / travelRawDuration scaled by the interval rate. With duration 120, rate 1.5
    /// and delta 0.02, that is 0.00025 per frame. Progress is clamped to [0,1] and stops changing
    /// at 1.
    /// </summary>
    void UpdateTravelProgress() {
        if (State.visit == null || State.visit.travelProgress >= 1f) {
            return;
        }

        float rate = 1f / State.visit.travelRawDuration;
        State.visit.travelProgress += Time.deltaTime * rate * Serviceable.EffectsService.GetTraderIntervalRate();
        State.visit.travelProgress = Mathf.Clamp01(State.visit.travelProgress);
    }

    bool ShouldArrive() {
        return IsTimeForVisit(State.visit);
    }

    /// <summary>
    /// A trader at full progress waits until a trading post exists and the season is not Storm.
    /// </summary>
    bool IsTimeForVisit(TraderVisitState visit) {
        return visit != null
            && Serviceable.BuildingsService.TradingPosts.Count > 0
            && visit.travelProgress >= 1f
            && Serviceable.CalendarService.Season != Season.Storm;
    }

    /// <summary>
    /// Rerolls effects, replacing the set rolled in CreateVisit. Setting lastArrival makes
    /// IsTraderInTheVillage true, and the force price is charged only for forced visits.
    /// </summary>
    void Arrive(TraderModel trader) {
        Log.Info("[Trade] Arrive " + trader.Name);
        State.visit.effects = GetRandomEffects(trader);
        State.lastArrival = Serviceable.GameTime;
        State.lastTrader = trader.Name;
        PayForceArrivalPrice();

        traderArrivedSubject.OnNext(trader);
    }

    #endregion

    #region Departure

    void CheckForLeaving() {
        if (!IsTraderInTheVillage()) {
            return;
        }
        if (ShouldLeave()) {
            Leave();
        }
    }

    bool ShouldLeave() {
        // Staying time is game time elapsed since lastArrival, compared with the trader's
        // stayingTime.
        return GetCurrentStayingTime() > GetCurrentTrader().stayingTime;
    }

    void Leave() {
        // The trader is read before State.visit is cleared, because GetCurrentTrader needs the
        // visit. Clearing it lets UpdateNextVisit plan a new visit on the next slow tick.
        TraderModel currentTrader = GetCurrentTrader();
        State.lastDeparture = Serviceable.GameTime;
        State.visit = null;

        traderDeparturedSubject.OnNext(currentTrader);
    }

    #endregion

    public float GetTradeRatio(TradingOffer villageOffer, TradingOffer traderOffer) {
        return calculator.GetTradeRatio(villageOffer, traderOffer);
    }

    public bool CanCompleteTrade(TradingOffer villageOffer, TradingOffer traderOffer) {
        // Needs a trader offer worth more than 0 and a TradeCalculator ratio of at least 0.
        return GetValueInCurrency(traderOffer) > 0 && GetTradeRatio(villageOffer, traderOffer) >= 0;
    }

    public void CompleteTrade(TradingOffer villageOffer, TradingOffer traderOffer) {
        if (DebugModes.Assertions) {
            Assert.IsTrue(CanCompleteTrade(villageOffer, traderOffer));
        }

        // Steps run in this order: village goods leave storage, trader goods enter it, the visit's
        // stock is reduced, then stats and events follow.
        RemoveGoodsFromVillage(villageOffer);
        GrantGoodsFromTrader(traderOffer);
        RemoveGrantedGoodsFromTraderOffer(traderOffer);
        SaveTradeStats(villageOffer, traderOffer);

        DispatchTradeEvents(villageOffer, traderOffer);
    }

    void RemoveGoodsFromVillage(TradingOffer villageOffer) {
        foreach (TradingGood tradingGood in villageOffer.goods.Values) {
            if (tradingGood.offeredAmount > 0) {
                Storage.Remove(tradingGood.ToOffered());
            }
        }
    }

    void GrantGoodsFromTrader(TradingOffer traderOffer) {
        foreach (TradingGood tradingGood in traderOffer.goods.Values) {
            if (tradingGood.offeredAmount > 0) {
                Storage.Store(tradingGood.ToOffered());
            }
        }
    }

    void RemoveGrantedGoodsFromTraderOffer(TradingOffer traderOffer) {
        foreach (TradingGood tradingGood in traderOffer.goods.Values) {
            // Runs for every entry, so zero-amount entries subtract 0. Matching uses GetOfferIndex
            // by good name.
            State.visit.goods[GetOfferIndex(tradingGood)] -= tradingGood.offeredAmount;
        }
    }

    void DispatchTradeEvents(TradingOffer villageOffer, TradingOffer traderOffer) {
        foreach (TradingGood tradingGood in villageOffer.goods.Values) {
            // Fires for every village entry, including those with zero offeredAmount.
            goodSoldSubject.OnNext(tradingGood.ToOffered());
        }
        merchandiseSoldSubject.OnNext(GetValueInCurrency(villageOffer));
        merchandiseBoughtSubject.OnNext(GetValueInCurrency(traderOffer));
    }

    /// <summary>
    /// Both stat entries and both events use the unscaled value of the currency good alone, with no
    /// EffectsService price modifiers.
    /// </summary>
    public void TradeRouteCompleted(Good goodSold, Good currency) {
        Serviceable.StatsService.TradeCompleted(GetUnscalledValueInCurrency(currency), true);
        Serviceable.StatsService.TradeCompleted(GetUnscalledValueInCurrency(currency), false);

        merchandiseSoldSubject.OnNext(GetUnscalledValueInCurrency(currency));
        merchandiseBoughtSubject.OnNext(GetUnscalledValueInCurrency(currency));
    }

    int GetOfferIndex(TradingGood good) {
        // Returns the first visit good whose name matches, or -1 when none does.
        return Array.FindIndex(State.visit.goods, g => g.name == good.goodName);
    }

    public TraderAssaultResult AssaultTrader() {
        return assaultManager.AssaultTrader(GetCurrentTrader(), GetNextVisit());
    }

    public bool IsTraderInTheVillage() {
        // Presence comes only from timestamps; equal values, as before any visit, mean no trader.
        return State.lastArrival > State.lastDeparture;
    }

    public bool IsTradingBlocked() {
        return Serviceable.EffectsService.IsTradeBlocked();
    }

    public List<Good> GetVillageOffer() {
        if (DebugModes.Assertions) {
            Assert.IsTrue(IsTraderInTheVillage(), "Can't generate offer - no trader is in village!");
        }

        return GetOfferFor(new List<Good>(), Serviceable.StorageService.GetStorage(), GetCurrentTrader());
    }

    /// <summary>
    /// Adds each desired good with at least 1 in storage, offering the whole stored amount.
    /// </summary>
    List<Good> GetOfferFor(List<Good> list, Storage storage, TraderModel trader) {
        foreach (GoodModel good in trader.desiredGoods) {
            if (storage.IsAvailable(good.Name, 1)) {
                list.Add(new Good(good.Name, storage.GetAmount(good.Name)));
            }
        }
        return list;
    }

    public TraderModel GetCurrentTrader() {
        // Requires State.visit to be non-null; GetNextTrader below is the null-safe variant.
        return Serviceable.Settings.GetTrader(State.visit.trader);
    }

    public TraderModel GetNextTrader() {
        return State.visit != null ? Serviceable.Settings.GetTrader(State.visit.trader) : null;
    }

    int GetScore() {
        return Serviceable.ProgressScoreService.GetScore() + State.progressOffset;
    }

    float GetCurrentStayingTime() {
        return Serviceable.GameTime - State.lastArrival;
    }

    float GetNextArrivalProgress() {
        return GetNextVisit().travelProgress;
    }

    #region Debug

    public void DebugTraderArrival() {
        if (DebugModes.Assertions) {
            Assert.IsTrue(Serviceable.BuildingsService.TradingPosts.Count > 0, "No trading post constructed!");
        }

        TraderModel nextTrader = GetNextTrader();
        if (nextTrader == null) {
            // Falls back to the first configured trader when no visit is planned.
            nextTrader = Serviceable.Settings.traders.First();
        }
        DebugTraderArrival(nextTrader);
    }

    public void DebugTraderArrival(TraderModel trader) {
        // Replaces any planned visit and arrives at once, bypassing the travel, season and
        // blocking checks.
        State.visit = CreateVisit(trader);
        Arrive(trader);
    }

    public void ForceTraderDeparture() {
        if (DebugModes.Assertions) {
            Assert.IsTrue(IsTraderInTheVillage(), "No trader in town!");
        }

        Leave();
    }

    #endregion

    void SaveTradeStats(TradingOffer villageOffer, TradingOffer traderOffer) {
        Serviceable.StatsService.TradeCompleted(GetValueInCurrency(villageOffer), true);
        Serviceable.StatsService.TradeCompleted(GetValueInCurrency(traderOffer), false);
    }

    public float GetValueInCurrency(TradingOffer offer) {
        return offer.goods.Values.Sum(GetValueInCurrency);
    }

    public float GetBuyValueInCurrency(TradingOffer offer) {
        return offer.goods.Values.Sum(GetBuyValueInCurrency);
    }

    float RoundTradeValue(float rawValue, int amount) {
        // RoundTo(2) is applied to the unit value before multiplying by amount, so rounding
        // happens per unit, not on the total.
        return rawValue.RoundTo(2) * amount;
    }

    public float GetUnscalledValueInCurrency(Good good) {
        // Uses the base tradingSellValue from settings rather than the effect-adjusted sell price.
        return RoundTradeValue(Serviceable.Settings.GetGood(good).tradingSellValue / GetTradeCurrencyValue(), good.amount);
    }

    public float GetValueInCurrency(TradingGood good) {
        return GetValueInCurrency(good.goodName, good.offeredAmount);
    }

    public float GetBuyValueInCurrency(TradingGood good) {
        return GetBuyValueInCurrency(good.goodName, good.offeredAmount);
    }

    public float GetValueInCurrency(string name, int amount) {
        // Effect-adjusted sell price divided by the currency's sell value. With price 6, currency
        // value 2 and amount 3, the result is 3 × 3 = 9.
        return RoundTradeValue(Serviceable.EffectsService.GetTraderSellPriceFor(name) / GetTradeCurrencyValue(), amount);
    }

    public float GetBuyValueInCurrency(string name, int amount) {
        return RoundTradeValue(Serviceable.Settings.GetGood(name).tradingBuyValue / GetTradeCurrencyValue(), amount);
    }

    public float GetValueInCurrency(GoodModel good) {
        return GetValueInCurrency(good.Name, 1);
    }

    public float GetBuyValueInCurrency(GoodModel good) {
        return GetBuyValueInCurrency(good.Name, 1);
    }

    public float GetValueInCurrency(EffectModel effect) {
        // The effect's buy value is divided by the currency's effect-adjusted sell price, then
        // raised by the perk bonus. For example, 20 / 4 × 1.25 = 6.25. It is not rounded here;
        // PriceToCurrency rounds it when charged.
        return effect.tradingBuyValue / Serviceable.EffectsService.GetTraderSellPriceFor(Serviceable.Settings.tradeCurrency.Name) * (1 + Serviceable.MetaStateService.Perks.traderMerchandisePriceBonusRates);
    }

    public float GetTradeCurrencyValue() {
        return Serviceable.Settings.tradeCurrency.tradingSellValue;
    }

    #region Force Arrival

    public TraderVisitState GetNextVisit() {
        return State.visit;
    }

    public void ForceArrival() {
        // Requires a planned visit. Marking it forced makes Arrive charge the price, and travel
        // continues from forceArrivalProgress.
        State.visit.forced = true;
        State.visit.travelProgress = Config.forceArrivalProgress;
    }

    /// <summary>
    /// Forcing needs a planned visit, no storm risk, progress still below the jump target, no
    /// earlier force on this visit, and an affordable price.
    /// </summary>
    public bool CanForceArrival() {
        return GetNextVisit() != null
            && !IsStormTooCloseToForce()
            && GetNextArrivalProgress() < Config.forceArrivalProgress
            && !GetNextVisit().forced
            && CanPayForceArrivalPrice();
    }

    public bool CanPayForceArrivalPrice() {
        // The price must be strictly below the reputation penalty still allowed.
        return GetForceArrivalPrice() < Serviceable.ReputationService.GetPenaltyLeftToLoose();
    }

    /// <summary>
    /// Storm always blocks. Clearance blocks when the season changes before the forced trader could
    /// arrive, and any other season allows forcing. In Clearance this reads GetNextVisit, so a
    /// visit must exist.
    /// </summary>
    public bool IsStormTooCloseToForce() {
        if (Serviceable.CalendarService.Season == Season.Storm) {
            return true;
        }

        if (Serviceable.CalendarService.Season != Season.Clearance) {
            return false;
        }

        return Serviceable.CalendarService.GetTimeTillNextSeasonChange() < GetForceArrivalTime(GetNextVisit());
    }

    public float GetForceArrivalPrice() {
        // forceCost × forceCostMultiplayer^usages. With 2, 1.5 and two usages, that is 2 → 3 →
        // 4.5.
        float price = Config.forceCost;
        for (int i = 0; i < State.forceArrivalUsages; i++) {
            price *= Config.forceCostMultiplayer;
        }
        return price;
    }

    public void PayForceArrivalPrice() {
        if (!GetNextVisit().forced) {
            return;
        }

        Serviceable.ReputationService.AddReputationPenalty(GetForceArrivalPrice(), ReputationChangeSource.Other, true, Config.forceArrivalReputationPrompt.Text);
        // Incremented after charging, so the penalty paid is the pre-increment price and the next
        // force costs one multiplier more.
        State.forceArrivalUsages++;
    }

    #endregion

    public Good PriceToCurrency(float amount) {
        // Rounds the value to a whole currency amount, so fractional effect prices become integer
        // charges.
        return new Good(Serviceable.Settings.tradeCurrency.Name, amount.RoundToInt());
    }

    /// <summary>
    /// Currency is removed before the effect is applied, then stats, the offer flag and the event
    /// follow.
    /// </summary>
    public void CompleteTrade(EffectModel effect) {
        RemoveCurrencyFor(effect);
        ConsumeEffect(effect);

        SaveTradeStats(effect);
        RemoveEffectFromOffer(effect);
        FireTransactionEvent(effect);
    }

    void RemoveCurrencyFor(EffectModel effect) {
        Serviceable.StorageService.GetStorage().Remove(PriceToCurrency(GetValueInCurrency(effect)));
    }

    void ConsumeEffect(EffectModel effect) {
        effect.Apply();
    }

    void SaveTradeStats(EffectModel effect) {
        Serviceable.StatsService.TradeCompleted(GetValueInCurrency(effect), false);
    }

    void RemoveEffectFromOffer(EffectModel effect) {
        State.visit.effects[effect.Name] = true;
    }

    void FireTransactionEvent(EffectModel effect) {
        merchandiseBoughtSubject.OnNext(GetValueInCurrency(effect));
    }

    public void ValidateVillageOffer(TradingOffer offer) {
        foreach (TradingGood goodOffer in offer.goods.Values) {
            int amount = Serviceable.StorageService.GetAmount(goodOffer.goodName);
            // Clamps the offer to 0..stored amount; storageAmount is what stays after the trade.
            goodOffer.offeredAmount = Mathf.Clamp(goodOffer.offeredAmount, 0, amount);
            goodOffer.storageAmount = amount - goodOffer.offeredAmount;
        }
    }

    public float GetTimeLeftTo(TraderVisitState visit) {
        // Remaining time is duration / rate × (1 - progress). For example, 120 / 1.5 × 0.75 = 60.
        float rawTime = visit.travelRawDuration / Serviceable.EffectsService.GetTraderIntervalRate() * (1 - visit.travelProgress);
        return Mathf.Max(0, rawTime);
    }

    public float GetForceArrivalTime(TraderVisitState visit) {
        // Same formula measured from forceArrivalProgress, i.e. the travel time left after a
        // force.
        float rawTime = visit.travelRawDuration / Serviceable.EffectsService.GetTraderIntervalRate() * (1 - Config.forceArrivalProgress);
        return Mathf.Max(0, rawTime);
    }

    public int GetTradeTownsAmount() {
        return State.tradeTowns.Count;
    }

    public float GetStayingTimeLeft() {
        // Goes negative once stayingTime is exceeded, until CheckForLeaving runs on a slow tick.
        return GetCurrentTrader().stayingTime - GetCurrentStayingTime();
    }
}

}
