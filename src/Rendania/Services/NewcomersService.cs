using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services {
// Once in the biome's newcomers interval (quickened or slowed by effects) groups of newcomers reach the settlement,
// one for each of its races, and wait until one is picked: its villagers join and the goods they bring go to the
// main storage. Until then the next newcomers don't set out.
public class NewcomersService : GameService, INewcomersService {

  public Subject<Unit> OnNewcomersArrival { get; } = new();
  public Subject<Unit> OnNewcomersPicked { get; } = new();

  private NewcomersState State => Serviceable.StateService.Newcomers;
  private NewcomersConfig Config => Serviceable.Biome.newcomers;

  protected override IService[] GetDependencies() => new IService[] {
    Serviceable.StateService
  };

  protected override UniTask OnLoading() {
    AddServicesLoadingCallback(SetUpUpdate);
    return base.OnLoading();
  }

  private void SetUpUpdate() => Serviceable.RXService.EveryUpdate()
    .Subscribe(_ => UpdateTravel())
    .AddTo(destroyDisposables);

  private void UpdateTravel() {
    // Travel pauses while a group waits to be picked.
    if (AreNewcomersWaitning())
      return;

    // Progress runs from 0 to 1 in game time. For example, an interval of 300 at rate 1.5 takes
    // 200 seconds.
    State.travelProgress += Serviceable.GameTimeService.DeltaTime * GetIntervalRate() / Config.newComersInterval;
    if (State.travelProgress >= 1f)
      Arrive();
  }

  private void Arrive() {
    State.id = Serviceable.StateService.GetUniqueId();
    // Progress beyond 1 is dropped rather than carried into the next journey.
    State.travelProgress = 0f;
    State.current = Serviceable.RacesService.Races.Select(_ => CreateGroup()).ToList();
    OnNewcomersArrival.OnNext(Unit.Default);
  }

  // a part of the population (within the config's bounds) and the bonus newcomers, each of a race drawn by the
  // biome's chances; every race in the group brings its bonus newcomers, and each newcomer some of the goods
  private NewcomersGroup CreateGroup() {
    var group = new NewcomersGroup();
    var amount = GetGroupSize();
    for (int i = 0; i < amount; i++)
      group.Add(DrawRace());

    // The keys are copied because adding the bonus newcomers may change the races dictionary.
    foreach (var race in group.races.Keys.ToList())
      group.Add(Serviceable.Settings.GetRace(race), Serviceable.EffectsService.GetNewcomersRaceBonus(race));

    group.goods = Config.goodsPerVillagers
      .ShuffleToNew()
      .Take(Config.goodsAmount.Random())
      .Select(g => g.ToGood() * (amount * Serviceable.EffectsService.GetNewcomersGoodsRate()))
      .ToList();
    return group;
  }

  private int GetGroupSize() {
    var share = Serviceable.VillagersService.VillagerCount * RNG.Float(Config.newComersMinPerc, Config.newComersMaxPerc);
    // The bonus is added after clamping, so a group can exceed maxNewcomers. For example, 40
    // villagers at 10 to 20 percent gives 4 to 8 before the clamp.
    return Mathf.Clamp(Mathf.RoundToInt(share), Config.minNewcomers, Config.maxNewcomers)
         + Serviceable.EffectsService.GetNewcomersBonus();
  }

  private RaceModel DrawRace()
    => Config.races.GetWeightedRandomOrDefault(Serviceable.RacesService.HasRace) ?? Serviceable.RacesService.GetRandom();

  public void PickGroup(NewcomersGroup group) {
    foreach (var race in group.races)
      for (int i = 0; i < race.Value; i++)
        Serviceable.VillagersService.SpawnNewVillager(Serviceable.Settings.GetRace(race.Key));

    Serviceable.StorageService.Main.Store(group.goods);
    // Clearing the groups lets the next journey start on the following update.
    State.current = null;
    State.lastNewcomers = Serviceable.GameTime;
    OnNewcomersPicked.OnNext(Unit.Default);
  }

  public bool AreNewcomersWaitning() => State.current != null;

  public bool AnyNewcomersPicked() => State.lastNewcomers > 0f;

  /// <summary>
  /// This is the remaining progress in game seconds at the current rate. For example, at 0.25, 300
  /// and 1.5 it gives 150.
  /// </summary>
  public float GetTimeToNextVisit() => (1f - State.travelProgress) * Config.newComersInterval / GetIntervalRate();

  public List<NewcomersGroup> GetCurrentNewcomers() => State.current;

  public bool CanPickOption(int index)
    => !Serviceable.TwitchPollService.IsPollSystemActive() || Serviceable.TwitchPollService.CanPick(State, index);

  public void DebugNewcomersArrival() => Arrive();

  private static float GetIntervalRate() => Serviceable.EffectsService.GetNewcomersIntervalRate();
}
}
