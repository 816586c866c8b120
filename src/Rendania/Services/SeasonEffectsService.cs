/*
 * Keeps a state per effect, keyed by name, and drives it from the calendar's season changes and
 * from a per-frame update. A new game fills the state from one of three generators, chosen by the
 * conditions; a loaded game keeps what its save holds. Each frame an effect switches on when the
 * hostility level has reached its minimum and the current season is its own, and off otherwise.
 * Activation, deactivation and updates are handed to the processor for its type. On a season
 * change, the effects scheduled for removal in that season are removed first, and then every
 * processor is told.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.Services.SeasonsEffects;
using Rendania.WorldMap.Conditions;
using UniRx;

namespace Rendania.Services {
// The game's seasonal effects: drawn for a new game from its conditions, each active in its season once the
// hostility reaches its level. While reached but waiting for its season, an effect charges.
public class SeasonEffectsService : GameService, ISeasonEffectsService {
  /// <summary>
  /// Next and the removal lists index by (int)season, which relies on the enum's values running
  /// from 0 upward in order.
  /// </summary>
  static readonly Season[] Seasons = (Season[])Enum.GetValues(typeof(Season));

  readonly Dictionary<SeasonEffectType, SeasonEffectProcessor> processors = new Dictionary<SeasonEffectType, SeasonEffectProcessor> {
      { SeasonEffectType.SimplePerk, new PerksEffectProcessor() },
      { SeasonEffectType.SimpleNonPerk, new NonPerksEffectProcessor() },
      { SeasonEffectType.Conditional, new ConditionalEffectProcessor() },
  };

  SeasonalEffectsState State => Serviceable.StateService.SeasonalEffects;
  MetaConditionsState Conditions => Serviceable.MetaStateService.GameConditions;

  protected override IService[] GetDependencies() => new IService[] {
      Serviceable.StateService,
      Serviceable.BiomeService,
      Serviceable.CalendarService,
  };

  protected override UniTask OnLoading() {
    // Only a new game generates effects; a loaded one keeps its saved effects and removal lists.
    if (Serviceable.WasNotLoaded) {
      CreateEffects();
    }

    AddServicesLoadingCallback(StartUpdates);
    return UniTask.CompletedTask;
  }

  void CreateEffects() {
    // One empty removal list per season, at the season's index.
    State.scheduledToRemove = Seasons.Select(_ => new List<string>()).ToArray();
    // ToDictionary throws if two generated effects share a name.
    State.effects = GenerateEffects().ToDictionary(e => e.name, CreateState);
  }

  List<SeasonalEffect> GenerateEffects() {
    // An explicit list of effects in the conditions comes first, then a custom game's seeded
    // positive and negative counts, then the biome's difficulty.
    if (Conditions.seasonalEffects != null) {
      return new FilterSeasonalEffectsGenerator(Serviceable.Biome).CreateInitialEffects(Conditions.seasonalEffects);
    }

    if (Conditions.isCustomGame) {
      return new SimpleSeasonalEffectsGenerator(Serviceable.Biome, Conditions.seed,
          Conditions.positiveSeasonalEffectsAmount, Conditions.negativeSeasonalEffectsAmount).CreateInitialEffects();
    }

    return new SeasonalEffectsGenerator(Serviceable.Biome, Serviceable.BiomeService.Difficulty).CreateInitialEffects();
  }

  SeasonalEffectState CreateState(SeasonalEffect effect) {
    var model = Serviceable.Settings.GetSeasonalEffect(effect.name);
    return new SeasonalEffectState(effect.name, model.Season, model.HostilityLevel, GetEffectType(effect));
  }

  // a simple effect that is not a perk can't be taken back, so it is applied anew each of its seasons
  SeasonEffectType GetEffectType(SeasonalEffect effect) {
    if (effect.type == SeasonEffectType.Conditional) {
      return effect.type;
    }

    return Serviceable.Settings.GetSimpleSeasonalEffect(effect.name).effect.IsPerk
        ? SeasonEffectType.SimplePerk
        : SeasonEffectType.SimpleNonPerk;
  }

  void StartUpdates() {
    Serviceable.CalendarService.OnSeasonChanged.Subscribe(OnSeasonChanged).AddTo(destroyDisposables);
    Serviceable.RXService.EveryUpdate().Subscribe(_ => UpdateEffects()).AddTo(destroyDisposables);
  }

  void OnSeasonChanged(Season season) {
    // Removals run before the processors, so what was scheduled for this season is gone before
    // they act on it.
    foreach (var effect in State.scheduledToRemove[(int)season]) {
      Serviceable.Settings.GetEffect(effect).Remove();
    }

    State.scheduledToRemove[(int)season].Clear();

    foreach (var state in State.effects.Values) {
      processors[state.type].OnSeasonChanged(state);
    }
  }

  void UpdateEffects() {
    foreach (var state in State.effects.Values) {
      UpdateEffect(state);
    }
  }

  void UpdateEffect(SeasonalEffectState state) {
    // E.g. with hostility at 3, a minimum of 2 and a matching season, the effect becomes active.
    // After the season changes, it is deactivated on the next frame.
    var shouldBeActive = IsReached(state) && Serviceable.CalendarService.Season == state.season;
    if (shouldBeActive != state.isActive) {
      state.isActive = shouldBeActive;
      if (shouldBeActive) {
        processors[state.type].OnActivation(state);
      } else {
        processors[state.type].OnDeactivation(state);
      }
    }

    if (state.isActive) {
      processors[state.type].OnUpdate(state);
    }

    // Progress runs from 0 to 1 over the wait for the effect's season. E.g. with four seasons of
    // 100 s each, the wait is 300 s; with 150 s left, progress is 1 - 150/300 = 0.5. It is 0
    // whenever the effect is not charging.
    state.progress = IsCharging(state) ? 1f - GetTimeTill(state.season) / GetWaitingTime(state.season) : 0f;
  }

  float GetTimeTill(Season season) {
    var time = Serviceable.CalendarService.GetTimeTillNextSeasonChange();
    // The rest of the current season is already counted; the loop adds the full length of each
    // season from the next one up to, but not including, the target.
    for (var s = Next(Serviceable.CalendarService.Season); s != season; s = Next(s)) {
      time += Serviceable.CalendarService.GetDuration(s);
    }

    return time;
  }

  /// <summary>
  /// The durations of all the other seasons: the longest wait, counted from the moment the effect's
  /// own season ends.
  /// </summary>
  float GetWaitingTime(Season season) => Seasons.Where(s => s != season).Sum(Serviceable.CalendarService.GetDuration);

  static Season Next(Season season) => Seasons[((int)season + 1) % Seasons.Length];

  bool IsReached(SeasonalEffectState state) => Serviceable.StateService.Hostility.level >= state.minHostility;

  bool IsCharging(SeasonalEffectState state) => IsReached(state) && !state.isActive;

  public bool IsReached(ConditionalSeasonalEffectModel effect) => Serviceable.StateService.Hostility.level >= effect.hostilityLevel;

  public bool IsReached(SimpleSeasonalEffectModel effect) => Serviceable.StateService.Hostility.level >= effect.hostilityLevel;

  public float GetActivationProgress(string seasonalEffectName) => State.effects[seasonalEffectName].progress;

  public bool IsCharging(string seasonalEffectName) => IsCharging(State.effects[seasonalEffectName]);
}
}
