/*
 * Keeps per-race and raw-food consumption permits in the actors state, turns forbidden needs into
 * resolve penalties on races, and records the perks that need effects give villagers. Permits are
 * stored sparsely: a missing race, need or food counts as allowed, and a blocked consumption
 * control makes every query answer allowed. A race permit change, a race reveal or a block of
 * control recomputes penalties, so a race holds the equal or unfair penalty for a need only while
 * the rule says it should. The resolve methods read back what those effects currently add up to.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.State;
using UniRx;

namespace Rendania.Services {
// Consumption control and the perks of needs. A need that can be prohibited may be forbidden to a race (and raw food
// to everyone); unless the control is blocked, villagers don't get what is forbidden to them. A race that is forbidden
// a need feels it: equally when every revealed race with that need is forbidden it too, unfairly otherwise.
// Villagers whose need is met gain the perks that effects tied to that need; the perks without a duration last
// until the villager's next break.
public class NeedsService : GameService, INeedsService {

  /// <summary>
  /// Created on first use inside the actors state; race name maps to need name, which maps to
  /// allowed.
  /// </summary>
  private Dictionary<string, Dictionary<string, bool>> Permits
    => Actors.consumptionPermits ??= new Dictionary<string, Dictionary<string, bool>>();
  private Dictionary<string, bool> RawFoodPermits => Actors.rawFoodConsumptionPermits ??= new Dictionary<string, bool>();
  private ActorsState Actors => Serviceable.StateService.Actors;
  /// <summary>
  /// Need name to perk names, filled by AddPerk.
  /// </summary>
  private Dictionary<string, List<string>> Perks => Serviceable.StateService.Effects.villagerPerksForNeeds;

  /// <summary>
  /// Raw food here means every eatable good in settings.
  /// </summary>
  private IEnumerable<string> RawFood => Serviceable.Settings.Goods.Where(g => g.eatable).Select(g => g.Name);

  protected override IService[] GetDependencies() => new IService[] {
    Serviceable.StateService
  };

  protected override UniTask OnLoading() {
    // Blocking control makes every need permitted, so penalties are recomputed; a revealed race
    // changes which other races count in the equal or unfair check.
    Serviceable.GameBlackboardService.OnConsumptionControlBlocked
      .Subscribe(_ => UpdateProhibitions())
      .AddTo(destroyDisposables);
    Serviceable.RacesService.OnRaceRevealed
      .Subscribe(_ => UpdateProhibitions())
      .AddTo(destroyDisposables);
    return base.OnLoading();
  }

  // ------------------------------- PERKS -------------------------------------

  public void AddPerk(string need, string perk) {
    // The list may hold the same perk more than once, and each copy is granted.
    if (!Perks.ContainsKey(need))
      Perks.Add(need, new List<string>());

    Perks[need].Add(perk);
  }

  /// <summary>
  /// Expects AddPerk to have created the need's list; otherwise the dictionary indexer throws
  /// KeyNotFoundException. Removing one copy leaves any duplicate.
  /// </summary>
  public void RemovePerk(string need, string perk) => Perks[need].Remove(perk);

  public void GrantPerksFor(Villager villager, NeedModel need) => GrantPerks(villager, Perks.GetSafe(need.Name));

  public void GrantPerksForFood(Villager villager) => GrantPerks(villager, Serviceable.StateService.Effects.villagersFoodPerks);

  /// <summary>
  /// A null list grants nothing. Every perk is applied, but only those without a positive duration
  /// are recorded in needsPerks, which ClearNeedsPerksFor walks to remove them.
  /// </summary>
  private void GrantPerks(Villager villager, List<string> perks) {
    if (perks == null)
      return;

    foreach (var name in perks) {
      var perk = Serviceable.Settings.GetVillagerPerk(name);
      perk.Apply(villager);
      if (perk.duration <= 0f)
        villager.Perks.needsPerks.Add(name);
    }
  }

  /// <summary>
  /// Removes each recorded perk and empties the record, so a second call removes nothing.
  /// </summary>
  public void ClearNeedsPerksFor(Villager villager) {
    foreach (var name in villager.Perks.needsPerks)
      Serviceable.Settings.GetVillagerPerk(name).Remove(villager);

    villager.Perks.needsPerks.Clear();
  }

  // ------------------------------- PERMITS -------------------------------------

  public bool IsPermited(string rawFood) => IsControlBlocked() || IsOn(RawFoodPermits, rawFood);

  /// <summary>
  /// Needs that can't be prohibited are always allowed.
  /// </summary>
  public bool IsPermited(RaceModel race, NeedModel need)
    => !need.canBeProhibited || IsControlBlocked() || IsOn(Permits.GetSafe(race.Name), need.Name);

  public bool IsPermited(string race, string need) {
    var model = Serviceable.Settings.GetRace(race);
    // A race without the need counts as permitted.
    return !model.HasNeed(need) || IsPermited(model, model.GetNeed(need));
  }

  public void SetPermision(RaceModel race, NeedModel need, bool isOn) {
    if (!Permits.ContainsKey(race.Name))
      Permits.Add(race.Name, new Dictionary<string, bool>());

    Permits[race.Name][need.Name] = isOn;
    // Only this need is recomputed, across every race that has it, since one race's change can
    // move other races between equal and unfair.
    UpdateProhibitions(need);
  }

  /// <summary>
  /// Raw-food permits change no penalties.
  /// </summary>
  public void SetPermision(string rawFood, bool isOn) => RawFoodPermits[rawFood] = isOn;

  public bool AreAllNeedsPermited(RaceModel race) => ControlledNeeds(race).All(n => IsPermited(race, n));

  /// <summary>
  /// Both this and AreAllNeedsPermited return true for a race with no controllable needs.
  /// </summary>
  public bool AreAllNeedsProhibited(RaceModel race) => ControlledNeeds(race).All(n => !IsPermited(race, n));

  public bool IsAllRawFoodPermited() => RawFood.All(IsPermited);

  public bool IsAllRawFoodProhibited() => RawFood.All(f => !IsPermited(f));

  private static IEnumerable<NeedModel> ControlledNeeds(RaceModel race) => race.needs.Where(n => n.canBeProhibited);

  /// <summary>
  /// A missing dictionary or key means allowed; only a stored false forbids.
  /// </summary>
  private static bool IsOn(Dictionary<string, bool> permits, string key)
    => permits == null || !permits.TryGetValue(key, out var isOn) || isOn;

  private static bool IsControlBlocked() => Serviceable.EffectsService.IsConsumptionControlBlocked();

  // ------------------------------- PROHIBITIONS -------------------------------------

  public bool IsEquallyProhibited(RaceModel race, NeedModel need) => IsFeeling(race, need.equalProhibitionPenalty);

  public bool IsUnfairlyProhibited(RaceModel race, NeedModel need) => IsFeeling(race, need.unfairProhibitionPenalty);

  /// <summary>
  /// Example: races A and B both need X. Forbid it to A only and A feels it unfairly; forbid it to
  /// both and each feels it equally. With no other revealed race needing it, All is true, so the
  /// penalty is the equal one.
  /// </summary>
  public bool ShouldFeelEquallyProhibited(RaceModel race, NeedModel need)
    => IsProhibited(race, need) && OthersWith(race, need).All(r => !IsPermited(r, need));

  public bool ShouldFeelUnfairlyProhibited(RaceModel race, NeedModel need)
    => IsProhibited(race, need) && OthersWith(race, need).Any(r => IsPermited(r, need));

  private bool IsProhibited(RaceModel race, NeedModel need) => race.HasNeed(need) && !IsPermited(race, need);

  /// <summary>
  /// Only revealed races count as others, although UpdateProhibitions walks every race.
  /// </summary>
  private static IEnumerable<RaceModel> OthersWith(RaceModel race, NeedModel need)
    => Serviceable.RacesService.ReaveledRaces.Where(r => r != race && r.HasNeed(need));

  private static bool IsFeeling(RaceModel race, ResolveEffectModel penalty)
    => penalty != null && Serviceable.ResolveService.GetRaceEffectStacks(race.Name, penalty) > 0;

  private void UpdateProhibitions() {
    // Distinct, so a need shared by several races is recomputed once.
    foreach (var need in Serviceable.RacesService.Races.SelectMany(r => r.needs).Distinct())
      UpdateProhibitions(need);
  }

  private void UpdateProhibitions(NeedModel need) {
    foreach (var race in Serviceable.RacesService.Races.Where(r => r.HasNeed(need))) {
      UpdatePenalty(race, need.equalProhibitionPenalty, ShouldFeelEquallyProhibited(race, need));
      UpdatePenalty(race, need.unfairProhibitionPenalty, ShouldFeelUnfairlyProhibited(race, need));
    }
  }

  private static void UpdatePenalty(RaceModel race, ResolveEffectModel penalty, bool shouldFeel) {
    // Skips when the race is already in the wanted state, so a penalty is never added twice or
    // removed when absent.
    if (penalty == null || shouldFeel == IsFeeling(race, penalty))
      return;

    if (shouldFeel)
      Serviceable.ResolveService.AddRaceEffect(race.Name, penalty);
    else
      Serviceable.ResolveService.RemoveRaceEffect(race.Name, penalty);
  }

  // ------------------------------- RESOLVE -------------------------------------

  // what the need and the penalties for forbidding it give the race's villagers now, on average
  public int GetCurrentResolveImpact(RaceModel race, NeedModel need)
    => GetImpact(race, need.effect) + GetImpact(race, need.equalProhibitionPenalty) + GetImpact(race, need.unfairProhibitionPenalty);

  /// <summary>
  /// Only the need's own effect value; prohibition penalties are not counted.
  /// </summary>
  public int GetMaxResolveImpact(RaceModel race, NeedModel need) => need.effect.resolve;

  /// <summary>
  /// Missing penalties add 0.
  /// </summary>
  private static int GetImpact(RaceModel race, ResolveEffectModel effect)
    => effect == null ? 0 : Serviceable.ResolveService.GetRoundedAverageResolveImpact(race.Name, effect);
}
}
