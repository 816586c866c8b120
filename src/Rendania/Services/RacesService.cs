using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using UniRx;
using UnityEngine;

namespace Rendania.Services {
// The settlement's races: those of the embark's conditions, kept in the game's content. A race is revealed once its
// first villager arrives. A new game starts with the conditions' initial villagers, a loaded one gets back the
// villagers of its state.
public class RacesService : GameService, IRacesService {

  public Subject<RaceModel> OnRaceRevealed { get; } = new();
  public RaceModel[] Races => races ??= LoadRaces();
  /// <summary>
  /// in the order of Races, not the order they were revealed; each read builds a new list.
  /// </summary>
  public List<RaceModel> ReaveledRaces => Races.Where(IsRevealed).ToList();

  private RaceModel[] races;

  /// <summary>
  /// the names of revealed races, kept in the saved state so they carry over to a loaded game.
  /// </summary>
  private List<string> Revealed => Serviceable.StateService.Actors.revealedRaces;

  protected override IService[] GetDependencies() => new IService[] {
    Serviceable.StateService,
    Serviceable.VillagersService
  };

  protected override UniTask OnLoading() {
    // every arriving villager reveals its race; Reveal ignores a race that is already revealed, so
    // the event fires once per race.
    Serviceable.VillagersService.OnNewVillager
      .Subscribe(v => Reveal(v.raceModel))
      .AddTo(destroyDisposables);
    // villagers are spawned or restored from a loading callback, not during this service's own
    // loading.
    AddServicesLoadingCallback(SetUpVillagers);
    return base.OnLoading();
  }

  // read on first use, as other services ask for the races while they load
  private RaceModel[] LoadRaces() {
    var content = Serviceable.StateService.Content;
    // an empty list means the content has no races yet; the conditions' races are copied into the
    // content, which is kept in the state.
    if (content.races.Count == 0)
      content.races = Serviceable.MetaStateService.GameConditions.races.ToList();

    return content.races.Select(Serviceable.Settings.GetRace).ToArray();
  }

  private void Reveal(RaceModel race) {
    if (IsRevealed(race))
      return;

    Revealed.Add(race.Name);
    OnRaceRevealed.OnNext(race);
  }

  private void SetUpVillagers() {
    if (Serviceable.WasLoaded)
      RestoreVillagers();
    else
      SpawnInitialVillagers();
  }

  private void SpawnInitialVillagers() {
    foreach (var race in Serviceable.MetaStateService.GameConditions.initialVillagers)
      Serviceable.VillagersService.SpawnNewVillager(Serviceable.Settings.GetRace(race));
  }

  private void RestoreVillagers() {
    // this iterates over a copy, so the loop is unaffected if restoring a villager changes the
    // saved list.
    foreach (var state in Serviceable.StateService.Actors.villagers.ToList()) {
      var prefab = Serviceable.Settings.GetRace(state.race).GetPrefabFor(state.isMale);
      Object.Instantiate(prefab).Restore(state);
    }
  }

  public RaceModel GetRandom() => Races.RandomElement();

  public bool HasRace(RaceModel model) => Races.Contains(model);

  public bool HasRace(string race) => Races.Any(r => r.Name == race);

  // a race of the settlement that has no villager in it now
  public bool IsMissing(RaceModel model) => IsMissing(model.Name);

  /// <summary>
  /// false for a race that isn't the settlement's, even though it has no villagers.
  /// </summary>
  public bool IsMissing(string race) => HasRace(race) && Serviceable.VillagersService.GetRaceAmount(race) == 0;

  public bool IsRevealed(RaceModel model) => IsRevealed(model.Name);

  /// <summary>
  /// true if any of the settlement's races with this tag is revealed.
  /// </summary>
  public bool IsRevealed(ModelTag tag) => Races.Any(r => r.tag == tag && IsRevealed(r));

  public bool IsRevealed(string race) => Revealed.Contains(race);

  public List<string> GetRevealedRaces() => ReaveledRaces.Select(r => r.Name).ToList();

  // an empty workplace shows the one revealed race that may take it, or a common icon
  public Sprite GetIconFor(WorkplaceModel workplace) {
    var allowed = workplace.allowedRaces.Where(IsRevealed).ToList();
    if (allowed.Count == 1)
      return allowed[0].roundIcon;

    // with no revealed race the unknown race icon is shown; with two or more, the default
    // workplace icon.
    return allowed.Count == 0 ? Serviceable.Prefabs.raceUnknownRoundIcon : Serviceable.Prefabs.defaultWorkplaceIcon;
  }
}
}
