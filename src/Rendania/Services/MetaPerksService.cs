/*
 * Each getter adds a bonus from the meta perks state to a base value taken from the settings, the
 * difficulty or the caller; flags are returned as stored. The grant and unlock methods write the
 * state and announce the change where a subject exists.
 */
using Rendania.Model;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services {
// The permanent bonuses and unlocks that meta progression grants, kept in the meta save's perks state.
public class MetaPerksService : MetaService, IMetaPerksService {

  public Subject<int> OnBonusVisionChanged { get; } = new();
  public Subject<Unit> OnFactionsUnlocked { get; } = new();

  private MetaPerksState State => Serviceable.MetaStateService.Perks;

  protected override IService[] GetDependencies() => new IService[] {
    Serviceable.MetaStateService
  };

  public int GetMaxPreparationPoints(DifficultyModel difficulty)
    => Serviceable.Settings.embarkConfig.preparationPoints + difficulty.preparationPointsBonus + State.bonusPreparationPoints;

  public int GetSeasonRewardsAmount(int baseAmount) => baseAmount + State.bonusSeasonRewardsAmount;

  /// <summary>
  /// The bonus is a fraction: base 10 with a bonus of 0.3 gives 13.
  /// </summary>
  public int GetEmbarkGoodsAmount(int baseAmount) => Mathf.RoundToInt(baseAmount * (1f + State.bonusEmbarkGoodsAmount));

  public int GetCaravansAmount() => Serviceable.Settings.embarkConfig.initialCaravans + State.bonusCaravans;

  public int GetUnlockedHubs() => State.unlockedHubs;

  /// <summary>
  /// Same fractional form: a multiplier of 0.5 makes the gain 1.5 times the currency given.
  /// </summary>
  public MetaCurrency GetMetaCurrencyGain(MetaCurrency currency) => currency * (1f + State.currencyMultiplayer);

  public MetaCurrency GetMetaCurrencyGain(MetaCurrencyRef currencyRef) => GetMetaCurrencyGain(currencyRef.ToCurrency());

  public int GetMetaTradeRoutesLimit() => Serviceable.Settings.metaConfig.baseTradeRoutesLimit + State.bonusTradeRoutesLimit;

  public bool AreTradeRoutesEnabled() => State.tradeRoutesEnabled;

  public bool IsConsumptionControlEnabled() => State.consumptionControlEnabled;

  public bool IsDailyChallengeEnabled() => State.dailyChallengeEnabled;

  public bool IsCustomGameEnabled() => State.customGameEnabled;

  public bool IsRainpunkEnabled() => State.rainpunkEnabled;

  public bool AreGoalsEnabled() => State.goalsEnabled;

  public bool AreFactionsEnabled() => State.factionsEnabled;

  public void GrantBonusCapitalVision(int amount) {
    State.bonusCapitalVision += amount;
    // Both vision grants push on this one subject, and each sends only its own running total.
    OnBonusVisionChanged.OnNext(State.bonusCapitalVision);
  }

  public void GrantBonusTownsVision(int amount) {
    State.bonusTownsVision += amount;
    OnBonusVisionChanged.OnNext(State.bonusTownsVision);
  }

  public void GrantBonusEmbarkRange(int amount) {
    // The embark range bonus changes without any subject announcing it.
    State.bonusEmbarkRange += amount;
  }

  public void UnlockFactions() {
    // The flag is set before the event, so listeners already see factions as enabled.
    State.factionsEnabled = true;
    OnFactionsUnlocked.OnNext(Unit.Default);
  }

}
}
