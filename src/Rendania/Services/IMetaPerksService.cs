/*
 * Meta perk queries and grants: feature switches returned as bools, limits and amounts returned as
 * ints, and methods that grant bonus vision or embark range. Vision changes and faction unlocks
 * are announced through Subjects, which reach only existing subscribers.
 */
using Rendania.Model;
using Rendania.Model.Meta;
using UniRx;

namespace Rendania.Services {
public interface IMetaPerksService : IMetaService {
  Subject<int> OnBonusVisionChanged { get; }
  Subject<Unit> OnFactionsUnlocked { get; }
  int GetMaxPreparationPoints(DifficultyModel difficulty);
  /// <summary>
  /// GetSeasonRewardsAmount and GetEmbarkGoodsAmount take a base amount and return the amount to
  /// use.
  /// </summary>
  int GetSeasonRewardsAmount(int baseAmount);
  int GetEmbarkGoodsAmount(int baseAmount);
  int GetCaravansAmount();
  int GetUnlockedHubs();
  MetaCurrency GetMetaCurrencyGain(MetaCurrency currency);
  MetaCurrency GetMetaCurrencyGain(MetaCurrencyRef currencyRef);
  int GetMetaTradeRoutesLimit();
  bool AreTradeRoutesEnabled();
  bool IsConsumptionControlEnabled();
  bool IsDailyChallengeEnabled();
  bool IsCustomGameEnabled();
  bool IsRainpunkEnabled();
  bool AreGoalsEnabled();
  bool AreFactionsEnabled();
  void GrantBonusCapitalVision(int amount);
  void GrantBonusTownsVision(int amount);
  void GrantBonusEmbarkRange(int amount);
  void UnlockFactions();
}
}
