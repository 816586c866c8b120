using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model.State;
using UniRx;

namespace Rendania.Services {
// The buildings the settlement may build. A new game starts with the profile's essential buildings and the ones
// picked at the embark; effects (blueprints, replacements, locks) unlock and lock more as it goes. The game state keeps them.
public class GameContentService : GameService, IGameContentService {

  /// <summary>
  /// The list is rebuilt as a new instance on each change. Changing the old list in place would not
  /// notify subscribers.
  /// </summary>
  public ReactiveProperty<List<BuildingModel>> Buildings { get; } = new ReactiveProperty<List<BuildingModel>>();
  public List<BuildingModel> NewBuildings { get; } = new List<BuildingModel>();

  public Subject<BuildingModel> OnBuildingUnlocked { get; } = new Subject<BuildingModel>();
  public Subject<BuildingModel> OnBuildingReplecing { get; } = new Subject<BuildingModel>();

  private ContentState Content => Serviceable.StateService.Content;

  protected override IService[] GetDependencies() => new IService[] { Serviceable.StateService };

  protected override UniTask OnLoading() {
    // Only a new game seeds its content; a loaded game keeps the lists from its save.
    if (!Serviceable.WasLoaded)
      SetUpNewGameContent();

    UpdateBuildings();
    return UniTask.CompletedTask;
  }

  // the rainpunk, once enabled, brings its buildings to every game
  private void SetUpNewGameContent() {
    // This is a copy, so RemoveFromEssential never touches the meta state's list.
    Content.essentialBuildings = Serviceable.MetaStateService.Content.essentialBuildings.ToList();
    Content.buildings = Content.essentialBuildings
      .Concat(Serviceable.MetaStateService.GameConditions.embarkBuildings)
      .Concat(Serviceable.MetaPerksService.IsRainpunkEnabled() ? Serviceable.Settings.rainpunkConfig.buildingsToUnlock.Select(b => b.Name) : new string[0])
      .Distinct()
      .ToList();
  }

  public void Unlock(BuildingModel building) {
    if (IsUnlocked(building))
      return;

    Content.buildings.Add(building.Name);
    // NewBuildings lives only in this service, not in the game state. The IsUnlocked guard keeps
    // duplicates out of both lists.
    NewBuildings.Add(building);
    UpdateBuildings();
    OnBuildingUnlocked.OnNext(building);
  }

  public void Lock(BuildingModel building) {
    // Locking raises no event, and locking a building that is not unlocked changes nothing.
    Content.buildings.Remove(building.Name);
    NewBuildings.Remove(building);
    UpdateBuildings();
  }

  public bool IsUnlocked(BuildingModel building) => Content.buildings.Contains(building.Name);

  public bool IsEssential(BuildingModel building) => IsEssential(building.Name);

  public bool IsEssential(string building) => Content.essentialBuildings.Contains(building);

  public void RemoveFromEssential(string building) => Content.essentialBuildings.Remove(building);

  private void UpdateBuildings() {
    Buildings.Value = Content.buildings.Select(Serviceable.Settings.GetBuilding).ToList();
  }

}
}
