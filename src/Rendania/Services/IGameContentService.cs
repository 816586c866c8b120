/*
 * Holds the building models available in the current game and lets callers lock, unlock and query
 * them. Buildings is a ReactiveProperty holding the whole list, so subscribers are notified when a
 * new list is assigned but not when the held list is changed in place.
 */
using System.Collections.Generic;
using Rendania.Buildings;
using UniRx;

namespace Rendania.Services {
public interface IGameContentService : IGameService {
  ReactiveProperty<List<BuildingModel>> Buildings { get; }
  List<BuildingModel> NewBuildings { get; }

  Subject<BuildingModel> OnBuildingUnlocked { get; }
  Subject<BuildingModel> OnBuildingReplecing { get; }

  void Unlock(BuildingModel building);
  void Lock(BuildingModel building);
  bool IsUnlocked(BuildingModel building);
  bool IsEssential(BuildingModel building);
  bool IsEssential(string building);
  void RemoveFromEssential(string building);
}
}
