/*
 * Tracks active perks by name in the saved effects state, each with a stack count and an optional
 * end time. Adding a perk that already exists either extends its timer or adds a stack. Removing
 * one drops a stack, or the whole perk when at most one stack is left. An interval subscription
 * sweeps every second and removes perks whose end time has passed.
 */
using System.Collections.Generic;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services {
public class PerksService : GameService, IPerksService {
  const float updateTime = 1f;

  public Dictionary<string, PerkState> Perks => Serviceable.StateService.Effects.perks;

  /// <summary>
  /// Expired names are collected first and removed afterwards, because removing entries while
  /// enumerating the dictionary would throw. The list is reused between sweeps.
  /// </summary>
  readonly List<string> toRemove = new List<string>();

  protected override IService[] GetDependencies() => new IService[] {
      Serviceable.StateService,
  };

  protected override Cysharp.Threading.Tasks.UniTask OnLoading() {
    Serviceable.RXService.Interval(updateTime, true).Subscribe(SlowUpdate).AddTo(destroyDisposables);
    return Cysharp.Threading.Tasks.UniTask.CompletedTask;
  }

  void SlowUpdate() {
    ValidateRewards();
  }

  void ValidateRewards() {
    foreach (var state in Perks.Values) {
      if (HasExpired(state)) {
        toRemove.Add(state.name);
      }
    }

    foreach (var name in toRemove) {
      Perks.Remove(name);
    }

    toRemove.Clear();
  }

  /// <summary>
  /// An end time of 0 marks a permanent perk that never expires.
  /// </summary>
  bool HasExpired(PerkState perkState) => perkState.endTime > 0f && perkState.endTime < Serviceable.GameTime;

  /// <summary>
  /// For a timed perk ending at 100, adding a duration of 20 moves its end to 120. A duration given
  /// for a permanent perk changes nothing and adds no stack. With no duration, the perk gains one
  /// stack.
  /// </summary>
  public void AddPerk(string name, bool hidden, float duration = 0) {
    if (!HasPerk(name)) {
      Perks.Add(name, CreatePerkState(name, hidden, duration));
      return;
    }

    var state = Perks[name];
    if (duration > 0f) {
      if (state.endTime > 0f) state.endTime += duration;
      return;
    }

    state.stacks++;
  }

  PerkState CreatePerkState(string name, bool hidden, float duration) => new PerkState {
      name = name,
      hidden = hidden,
      endTime = CalculateEndTime(duration),
  };

  /// <summary>
  /// A duration of 0 gives 0, which means permanent. Otherwise, with game time at 50 and a duration
  /// of 30, the perk ends at 80.
  /// </summary>
  float CalculateEndTime(float duration)
      => duration == 0 ? 0 : Serviceable.GameTime + duration;

  public void RemovePerk(string name) {
    if (!HasPerk(name)) {
      Log.Warning($"Can't remove {name} - it's not registred perk!");
      return;
    }

    var state = Perks[name];

    // Each call removes one stack, and the perk is dropped only once a single stack or fewer
    // remains.
    if (state.stacks > 1) {
      state.stacks--;
      return;
    }

    Perks.Remove(name);
  }

  public int GetStacks(string name) {
    if (!HasPerk(name)) return 0;

    return Perks[name].stacks;
  }

  public bool HasPerk(string name) => Perks.ContainsKey(name);

  public bool HasPerk(EffectModel model) => HasPerk(model.Name);
}
}
