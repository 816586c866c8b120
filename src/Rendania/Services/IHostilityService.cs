/*
 * Hostility bookkeeping. Points and Level are ReactiveProperty ints, so new subscribers get the
 * current values, while OnLevelUp and OnLevelDown are Subjects that reach only existing
 * subscribers. The service also lists all and current seasonal effects, both simple and
 * conditional, and tracks points per HostilitySource.
 */
using System.Collections.Generic;
using Rendania.Model;
using Rendania.Model.State;
using UniRx;

namespace Rendania.Services
{
public interface IHostilityService : IGameService
{
  List<SimpleSeasonalEffectModel> AllSimpleEffects { get; }
  List<ConditionalSeasonalEffectModel> AllConditionalEffects { get; }

  List<SimpleSeasonalEffectModel> CurrentSimpleEffects { get; }
  List<ConditionalSeasonalEffectModel> CurrentConditionalEffects { get; }
  ReactiveProperty<int> Points { get; }
  ReactiveProperty<int> Level { get; }
  Subject<int> OnLevelUp { get; }
  Subject<int> OnLevelDown { get; }

  bool IsMaxLevel();
  int GetPointsForNextLevel();
  void AddEffectHostility(int amount);
  void RemoveEffectHostility(int amount);
  void ChangePoints(int amount);
  float GetMultiplier();
  int GetAmountForDifficulty(int amount);
  void ChangeSource(HostilitySource source, int change);
  void SetSource(HostilitySource source, int amount);
  /// <summary>
  /// BlockSource and ReleaseSource identify the caller by an owner string, while ChangeSource and
  /// SetSource take an int amount.
  /// </summary>
  void BlockSource(HostilitySource source, string owner);
  void ReleaseSource(HostilitySource source, string owner);
  int GetSourceAmount(HostilitySource source);
  int GetPointsFor(HostilitySource source);
}
}
