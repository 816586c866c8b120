/*
 * Declares trader visits and trading. It answers which trader is here or comes next, gives the
 * ratio of a trade between two TradingOffer values and completes it, and values offers, goods,
 * effects or named amounts in currency. It also covers forced arrival checks and price, and
 * assault. Six IObservable streams report arrivals, departures and assaults as TraderModel, sold
 * and bought amounts as float, and sold goods as Good.
 */
using System;
using System.Collections.Generic;
using Rendania.Model;
using Rendania.Model.Trade;
using Rendania.Model.State;

namespace Rendania.Services {
public interface ITradeService : IGameService {

  IObservable<TraderModel> OnTraderArrived { get; }
  IObservable<TraderModel> OnTraderDepartured { get; }
  IObservable<TraderModel> OnTraderAssaulted { get; }
  IObservable<float> OnMerchandiseSold { get; }
  IObservable<float> OnMerchandiseBought { get; }
  IObservable<Good> OnGoodSold { get; }

  bool IsTraderInTheVillage();

  TraderModel GetCurrentTrader();
  TraderModel GetNextTrader();
  TraderVisitState GetNextVisit();
  List<Good> GetVillageOffer();
  float GetTradeRatio(TradingOffer villagerOffer, TradingOffer traderOffer);
  void CompleteTrade(TradingOffer villagerOffer, TradingOffer traderOffer);
  void ValidateVillageOffer(TradingOffer offer);
  void DebugTraderArrival();
  void DebugTraderArrival(TraderModel trader);
  void ForceTraderDeparture();

  /// <summary>
  /// Valuation comes in sell and buy pairs for TradingOffer, GoodModel, and name plus amount, while
  /// EffectModel has only the GetValueInCurrency form.
  /// </summary>
  float GetValueInCurrency(TradingOffer offer);
  float GetBuyValueInCurrency(TradingOffer offer);

  float GetValueInCurrency(EffectModel effect);

  float GetValueInCurrency(GoodModel good);
  float GetBuyValueInCurrency(GoodModel good);

  float GetValueInCurrency(string name, int amount);
  float GetBuyValueInCurrency(string name, int amount);

  float GetTradeCurrencyValue();

  /// <summary>
  /// A second CompleteTrade overload that takes one EffectModel instead of two offers.
  /// </summary>
  void CompleteTrade(EffectModel effect);

  void TradeRouteCompleted(Good goodSold, Good goodBought);

  TraderAssaultResult AssaultTrader();

  void ForceArrival();

  bool CanForceArrival();

  float GetForceArrivalPrice();

  bool IsStormTooCloseToForce();

  bool CanPayForceArrivalPrice();

  bool IsTradingBlocked();

  int GetTradeTownsAmount();

  float GetTimeLeftTo(TraderVisitState visit);

  float GetStayingTimeLeft();

}
}
