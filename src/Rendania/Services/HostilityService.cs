/*
 * Once a second it recounts each priced source from the calendar, stats, villagers and buildings,
 * and stores that unit count. RecalculateSource turns the count times the points per unit into the
 * source's points and passes only the difference to ChangePoints. ChangePoints moves the running
 * total and steps the level up or down through the biome's thresholds. The effect sources are set
 * only through AddEffectHostility and RemoveEffectHostility. Per-unit changes and blocks live in
 * the effects state and reprice the source when they change. Points and Level mirror the stored
 * values for observers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services {
// The forest's hostility: points from its sources (years, glades, villagers, woodcutters, hearths, reputation
// penalty, effects), each source worth the biome's points per unit, changed or blocked by effects. The points make
// the level; each level up adds the biome's hostility resolve effect and reaches the seasonal effects of that level.
public class HostilityService : GameService, IHostilityService {
  /// <summary>
  /// Seconds between recounts of the sources.
  /// </summary>
  const float updateTime = 1f;

  /// <summary>
  /// Each of these four builds a new list on every read, mapping each stored seasonal effect state
  /// to its model from the settings.
  /// </summary>
  public List<SimpleSeasonalEffectModel> AllSimpleEffects => GetEffects(e => true).OfType<SimpleSeasonalEffectModel>().ToList();
  public List<ConditionalSeasonalEffectModel> AllConditionalEffects => GetEffects(e => true).OfType<ConditionalSeasonalEffectModel>().ToList();
  public List<SimpleSeasonalEffectModel> CurrentSimpleEffects => GetEffects(e => e.isActive).OfType<SimpleSeasonalEffectModel>().ToList();
  public List<ConditionalSeasonalEffectModel> CurrentConditionalEffects => GetEffects(e => e.isActive).OfType<ConditionalSeasonalEffectModel>().ToList();

  public ReactiveProperty<int> Points { get; } = new ReactiveProperty<int>();
  public ReactiveProperty<int> Level { get; } = new ReactiveProperty<int>();
  public Subject<int> OnLevelUp { get; } = new Subject<int>();
  public Subject<int> OnLevelDown { get; } = new Subject<int>();

  HostilityState State => Serviceable.StateService.Hostility;
  EffectsState Effects => Serviceable.StateService.Effects;
  BiomeHostilityConfig Config => Serviceable.Biome.hostility;
  HostilityLevel[] Levels => Serviceable.BiomeService.Hostility.levels;

  protected override IService[] GetDependencies() => new IService[] {
      Serviceable.StateService,
      Serviceable.BiomeService,
  };

  protected override UniTask OnLoading() {
    // A stored game keeps its sources. A new one gets a fresh state for every enum value except
    // None.
    State.sources ??= Enum.GetValues(typeof(HostilitySource)).Cast<HostilitySource>()
        .Where(s => s != HostilitySource.None)
        .ToDictionary(s => s, s => new HostilitySourceState(), new HostilitySourceComparer());
    // The mirrors start from the stored values without going through ChangePoints, so OnLevelUp
    // and OnLevelDown don't fire on load.
    Points.Value = State.points;
    Level.Value = State.level;
    // The first recount runs from the services-loading callback rather than here; CountSource
    // reads the calendar, villagers and buildings services.
    AddServicesLoadingCallback(StartUpdates);
    return UniTask.CompletedTask;
  }

  void StartUpdates() {
    // One recount at once, so the points are current before the first interval tick.
    SlowUpdate();
    Serviceable.RXService.Interval(updateTime).Subscribe(_ => SlowUpdate()).AddTo(destroyDisposables);
  }

  // the sources that the biome prices and that the settlement's state counts
  void SlowUpdate() {
    // Only sources the biome's config lists are counted. The two effect sources and None are
    // skipped; the effect sources change only through AddEffectHostility and
    // RemoveEffectHostility.
    foreach (var source in Config.sources.Select(s => s.source).Where(IsCounted)) {
      SetSource(source, CountSource(source));
    }
  }

  static bool IsCounted(HostilitySource source) =>
      source != HostilitySource.EffectsPositive && source != HostilitySource.EffectsNegative && source != HostilitySource.None;

  int CountSource(HostilitySource source) {
    var stats = Serviceable.StateService.Stats;
    switch (source) {
      case HostilitySource.Year: return Serviceable.CalendarService.Year;
      case HostilitySource.Glade: return stats.discoveredGlades;
      case HostilitySource.DangerousGlade: return stats.discoveredDangerousGlades;
      case HostilitySource.ForbiddenGlade: return stats.discoveredForbiddenGlades;
      case HostilitySource.Villager: return Serviceable.VillagersService.VillagerCount;
      case HostilitySource.Woodcutter: return Serviceable.VillagersService.GetProfessionCount(Config.woodcutterProfession.Name);
      case HostilitySource.BurningHearth: return Serviceable.BuildingsService.Hearths.Values.Count(h => h.IsFireOn());
      // Every other counted source, including any listed source not named above, takes the floored
      // reputation penalty: 2.7 counts as 2.
      default: return Mathf.FloorToInt(Serviceable.StateService.GameObjectives.reputationPenalty);
    }
  }

  IEnumerable<ISeasonalEffectModel> GetEffects(Func<SeasonalEffectState, bool> predicate) =>
      Serviceable.StateService.SeasonalEffects.effects.Values
          .Where(predicate)
          .Select(e => Serviceable.Settings.GetSeasonalEffect(e.model));

  // LEVELS

  public bool IsMaxLevel() => Level.Value >= Levels.Length;

  /// <summary>
  /// At max level, Level.Value is at least Levels.Length and can't index the array, so the last
  /// level's threshold is returned instead.
  /// </summary>
  public int GetPointsForNextLevel() => IsMaxLevel() ? Levels[Levels.Length - 1].pointsToLeave : Levels[Level.Value].pointsToLeave;

  /// <summary>
  /// The loops step one level at a time, so each threshold crossed fires its own event and adds or
  /// removes one resolve effect. With thresholds 10, 25, 40 and 8 points at level 0, +20 gives 28:
  /// level 1 (28 &gt;= 10), then level 2 (28 &gt;= 25), then it stops because 28 &lt; 40. A later
  /// -20 leaves 8: 8 &lt; 25 drops to level 1, 8 &lt; 10 drops to level 0, and the effect is
  /// removed twice.
  /// </summary>
  public void ChangePoints(int amount) {
    State.points += amount;
    Points.Value = State.points;

    while (!IsMaxLevel() && State.points >= Levels[State.level].pointsToLeave) {
      SetLevel(State.level + 1);
      Serviceable.ResolveService.AddGlobalEffect(Config.resolveEffect);
      OnLevelUp.OnNext(State.level);
    }

    // Level n holds only while the points still reach the threshold for leaving level n-1.
    while (State.level > 0 && State.points < Levels[State.level - 1].pointsToLeave) {
      SetLevel(State.level - 1);
      Serviceable.ResolveService.RemoveGlobalEffect(Config.resolveEffect);
      OnLevelDown.OnNext(State.level);
    }
  }

  void SetLevel(int level) {
    State.level = level;
    Level.Value = level;
  }

  public float GetMultiplier() => Serviceable.BiomeService.Hostility.multiplayer;

  /// <summary>
  /// Rounds to the nearest integer: 3 at a multiplier of 1.2 is 3.6, which gives 4.
  /// </summary>
  public int GetAmountForDifficulty(int amount) => Mathf.RoundToInt(amount * GetMultiplier());

  // SOURCES

  public void AddEffectHostility(int amount) => SetSource(HostilitySource.EffectsPositive, GetSourceAmount(HostilitySource.EffectsPositive) + amount);

  /// <summary>
  /// This adds to the EffectsNegative count rather than subtracting from EffectsPositive. Its
  /// effect on the total depends on the points per unit set for that source.
  /// </summary>
  public void RemoveEffectHostility(int amount) => SetSource(HostilitySource.EffectsNegative, GetSourceAmount(HostilitySource.EffectsNegative) + amount);

  /// <summary>
  /// Stores a change to the source's points per unit in the effects state, then reprices its
  /// current count.
  /// </summary>
  public void ChangeSource(HostilitySource source, int change) {
    Effects.hostilitySourceChanges.Change(source, change);
    RecalculateSource(source);
  }

  public void SetSource(HostilitySource source, int amount) {
    // Stores the raw count; the source's points follow from RecalculateSource.
    State.sources[source].sourceAmount = amount;
    RecalculateSource(source);
  }

  /// <summary>
  /// Blocks are kept per owner, and the source stays blocked until every entry is released. An
  /// owner that blocks twice is listed twice and needs two releases.
  /// </summary>
  public void BlockSource(HostilitySource source, string owner) {
    if (!Effects.hostilitySourceBlocks.ContainsKey(source)) {
      Effects.hostilitySourceBlocks.Add(source, new List<string>());
    }

    Effects.hostilitySourceBlocks[source].Add(owner);
    RecalculateSource(source);
  }

  public void ReleaseSource(HostilitySource source, string owner) {
    if (Effects.hostilitySourceBlocks.ContainsKey(source)) {
      Effects.hostilitySourceBlocks[source].Remove(owner);
    }

    RecalculateSource(source);
  }

  public int GetSourceAmount(HostilitySource source) => State.sources[source].sourceAmount;

  // the points a unit of the source is worth: the biome's, changed by effects, scaled by the difficulty; none while blocked
  public int GetPointsFor(HostilitySource source) {
    if (IsBlocked(source)) {
      return 0;
    }

    // Example: base 2 plus an effect change of +1 at multiplier 2 gives 6 points per unit.
    return GetAmountForDifficulty(GetBasePointsFor(source) + Effects.hostilitySourceChanges.GetSafe(source));
  }

  /// <summary>
  /// A source the biome's config doesn't list is worth 0 unless an effect changes it.
  /// </summary>
  int GetBasePointsFor(HostilitySource source) => Config.HasSource(source) ? Config.GetPointsFor(source) : 0;

  bool IsBlocked(HostilitySource source) =>
      Effects.hostilitySourceBlocks.ContainsKey(source) && Effects.hostilitySourceBlocks[source].Count > 0;

  /// <summary>
  /// The source's stored points let only the difference reach the total. Count 3 at 2 points made
  /// 6; count 4 makes 8, which adds 2. A block sets the price to 0 and takes all the source's
  /// points off the total; releasing the block restores them.
  /// </summary>
  void RecalculateSource(HostilitySource source) {
    var state = State.sources[source];
    var points = state.sourceAmount * GetPointsFor(source);
    var change = points - state.points;
    state.points = points;

    if (change != 0) {
      ChangePoints(change);
    }
  }
}
}
