/*
 * Declares trade route operations on town, offer and route states. Each action has a check beside
 * it: CanCollect with Collect, CanAccept with AcceptOffer, CanExtendOffer with ExtendOffer. Price,
 * good and fuel lookups return Good values, and counters cover routes and slots. Four UniRx
 * Subjects push town, offer and route states to subscribers.
 */
using Rendania.Model.State;
using UniRx;

namespace Rendania.Services {
public interface ITradeRoutesService : IGameService {

  /// <summary>
  /// Subjects do not replay, so a listener that subscribes after an event misses it.
  /// </summary>
  Subject<TradeTownState> OnOfferExtended { get; }
  Subject<TownOfferState> OnOfferAccepted { get; }
  Subject<RouteState> OnRouteCollected { get; }
  Subject<TradeTownState> OnStandingLeveledUp { get; }

  bool CanCollect(RouteState state);
  void Collect(RouteState state);
  void AcceptOffer(TownOfferState state);
  bool CanAccept(TownOfferState state);
  bool CanAcceptAnyAmount(TownOfferState state);
  Model.Good GetOfferExtendingPrice(TradeTownState state);
  bool ReachedMaxOffers(TradeTownState state);
  bool CanExtendOffer(TradeTownState state);
  void ExtendOffer(TradeTownState state);
  string GetStandingLabelFor(TradeTownState state);
  Model.Good GetFullGood(TownOfferState state);
  Model.Good GetFullPrice(TownOfferState state);
  Model.Good GetFullFuel(TownOfferState state);
  float GetFullTravelTime(TownOfferState state);
  bool HaveEnoughGoodsFor(TownOfferState state);
  bool HaveEnoughFuelFor(TownOfferState state);
  bool HasReachedLimit();
  int GetSlotsLeft();
  int CountRoutesToCollect();
  int CountMaxRoutesToStart();
  int CountUnseenCompletedTradeRoutes();

}
}
