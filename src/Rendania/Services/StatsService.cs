/*
 * Counts what happens in a settlement into the saved game stats. Other services feed some counters
 * by calling the public methods: production, needs, trade, villagers, trade routes and wildcards.
 * Event streams, subscribed once all services have loaded, feed the rest. The getters read the
 * same counters back by name, and GameFinished writes only to the profile's meta stats.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services {
// The settlement's statistics, kept in the game state: what was produced, needs satisfied, trade, villagers lost,
// and what the game's events tell (resources and deposits used up, water used, cysts, relics, glades, the highest
// reputation penalty). A finished game counts in the profile's statistics.
public class StatsService : GameService, IStatsService {

  private GameStats Stats => Serviceable.StateService.Stats;

  protected override IService[] GetDependencies() => new IService[] { Serviceable.StateService };

  protected override UniTask OnLoading() {
    // The subscriptions reach services that are not among the dependencies, so they wait for the
    // loading callback instead of being made here.
    AddServicesLoadingCallback(PrepareForEvents);
    return UniTask.CompletedTask;
  }

  private void PrepareForEvents() {
    var blackboard = Serviceable.GameBlackboardService;
    // Every subscription is added to destroyDisposables and ends with the service; the plain
    // counters go up by one per event, whatever the event carries.
    Serviceable.ResourcesService.OnResourceRemoved.Subscribe(_ => Stats.resourcesRemoved++).AddTo(destroyDisposables);
    Serviceable.DepositsService.OnDepositRemovalRequested.Subscribe(_ => Stats.depositsRemoved++).AddTo(destroyDisposables);
    // Keyed by the water type's name, the same key GetWaterUsed reads through water.Name.
    blackboard.OnWaterUsed.Subscribe(w => Stats.waterUsed.Change(w.GetWaterType().Name, 1)).AddTo(destroyDisposables);
    blackboard.OnBlightCystSpawned.Subscribe(_ => Stats.cystsSpawned++).AddTo(destroyDisposables);
    blackboard.OnBlightCystRemoved.Subscribe(_ => Stats.cystsRemoved++).AddTo(destroyDisposables);
    blackboard.OnBlightCystBurned.Subscribe(_ => Stats.cystsBurned++).AddTo(destroyDisposables);
    blackboard.OnRelicResolved.Subscribe(r => Stats.relicsResolved.Add(r.model.Name)).AddTo(destroyDisposables);
    // Glades revealed at the start are filtered out, so only glades opened during play are
    // counted.
    Serviceable.GladesService.OnGladeRevealed
      .Where(Serviceable.GladesService.IsNotInitialGlade)
      .Subscribe(GladeDiscovered)
      .AddTo(destroyDisposables);
    // Keeps the highest penalty ever pushed: a penalty of 3 followed by 1 leaves 3.
    Serviceable.ReputationService.ReputationPenalty
      .Subscribe(p => Stats.maxReputationPenalty = Mathf.Max(Stats.maxReputationPenalty, p))
      .AddTo(destroyDisposables);
  }

  private void GladeDiscovered(GladeState glade) {
    Stats.discoveredGlades++;
    // A dangerous or forbidden glade counts both in the total and in its own counter; other danger
    // levels count only in the total.
    if (glade.dangerLevel == DangerLevel.Dangerous) Stats.discoveredDangerousGlades++;
    if (glade.dangerLevel == DangerLevel.Forbidden) Stats.discoveredForbiddenGlades++;
  }

  public int GetProducedAmount(string goodName) => Stats.producedGoods.GetSafe(goodName);

  public int GetProducedCycles(string goodName) => Stats.producedCycles.GetSafe(goodName);

  public int GetWaterUsed(WaterModel water) => Stats.waterUsed.GetSafe(water.Name);

  public int GetSatisfiedNeedsAmount(string needName) => Stats.satisfiedNeeds.GetSafe(needName);

  public int GetResourcesRemovedAmount() => Stats.resourcesRemoved;

  public int GetDepositsRemovedAmount() => Stats.depositsRemoved;

  /// <summary>
  /// Amount and cycles differ: producing 3 planks changes producedGoods by 3 and producedCycles by
  /// 1 under the good's name.
  /// </summary>
  public void GoodProduced(Good good) {
    Stats.producedGoods.Change(good.name, good.amount);
    Stats.producedCycles.Change(good.name, 1);
  }

  public void GoodProduced(GoodRef goodRef) => GoodProduced(goodRef.ToGood());

  public void GoodsProduced(IList<Good> good) {
    foreach (var produced in good)
      GoodProduced(produced);
  }

  public void NeedSatisfied(string name) => Stats.satisfiedNeeds.Change(name, 1);

  // the value of both sides of a trade counts; the goods the settlement gave away count as sold
  public void TradeCompleted(float value, bool goodsSold) {
    Stats.tradeValueInAmbers += value;
    if (goodsSold)
      Stats.goodsSoldInAmbers += value;
  }

  public void VillagerDied(Villager villager) {
    // Only the Leave loss type counts as leaving; every other loss type counts as a death.
    if (villager.state.lossType == VillagerLossType.Leave) Stats.leftVillagers++;
    else Stats.deadVillagers++;
  }

  public void TradeRouteStarted() => Stats.tradeRoutesStarted++;

  public void TradeRouteCollected() => Stats.tradeRoutesCollected++;

  public void WildcardGained(int amount) => Stats.wildcardsGained += amount;

  /// <summary>
  /// A loss counts the game and returns early, so only won games raise gamesWon and the highest won
  /// difficulty, which never goes down.
  /// </summary>
  public void GameFinished(bool hasWon) {
    var meta = Serviceable.MetaStateService.Stats;
    meta.gamesFinished++;
    meta.lastGameCompleted = hasWon;
    if (!hasWon) {
      meta.gamesLost++;
      return;
    }

    meta.gamesWon++;
    meta.highestWonDifficulty = Mathf.Max(meta.highestWonDifficulty, Serviceable.BiomeService.DifficultyIndex);
  }

}
}
