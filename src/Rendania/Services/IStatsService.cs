/*
 * Declares integer statistics queried by good name, need name or water model, plus void calls that
 * record production, satisfied needs, trades, villager deaths, trade routes, wildcards and the end
 * of a game.
 */
using System.Collections.Generic;
using Rendania.Characters.Villagers;
using Rendania.Model;

namespace Rendania.Services {
public interface IStatsService : IGameService {

  int GetProducedAmount(string goodName);
  int GetProducedCycles(string goodName);
  int GetWaterUsed(WaterModel water);
  int GetSatisfiedNeedsAmount(string needName);
  int GetResourcesRemovedAmount();
  int GetDepositsRemovedAmount();

  /// <summary>
  /// Production can be reported as a single Good, a GoodRef, or an IList of Good in one call.
  /// </summary>
  void GoodProduced(Good good);
  void GoodProduced(GoodRef goodRef);
  void GoodsProduced(IList<Good> good);
  void NeedSatisfied(string name);
  /// <summary>
  /// Takes the trade value as a float and a flag telling whether goods were sold.
  /// </summary>
  void TradeCompleted(float value, bool goodsSold);
  void VillagerDied(Villager villager);
  void TradeRouteStarted();
  void TradeRouteCollected();
  void WildcardGained(int amount);
  void GameFinished(bool hasWon);

}
}
