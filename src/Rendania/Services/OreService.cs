/*
 * Holds two lookups. The first maps a good's name to the mine models that have a recipe producing
 * it, and it is built once on loading from the building settings. The second holds ore objects
 * keyed by grid field. Register and Unregister keep that grid up to date, and unregistering also
 * removes the field from the saved world state. The queries answer from the grid, for example
 * collecting every ore under a map object's footprint.
 */
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.MapObjects;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Services {
public class OreService : GameService, IOreService {
  public Subject<Mine> OnHighlightRequested { get; } = new Subject<Mine>();
  public Subject<Mine> OnUnhiglightRequested { get; } = new Subject<Mine>();

  /// <summary>
  /// A mine is added once per matching recipe, so a mine with two recipes for the same good appears
  /// twice in that good's list.
  /// </summary>
  public Dictionary<string, List<MineModel>> MinesMatrix { get; } = new Dictionary<string, List<MineModel>>();
  public Dictionary<Vector2Int, Ore> Ore { get; } = new Dictionary<Vector2Int, Ore>();

  protected override IService[] GetDependencies() => new IService[] {
      Serviceable.GameContentService,
  };

  protected override Cysharp.Threading.Tasks.UniTask OnLoading() {
    PrepareMinesMatrix();
    return base.OnLoading();
  }

  void PrepareMinesMatrix() {
    foreach (var building in Serviceable.Settings.Buildings) {
      if (building is MineModel mine) {
        foreach (var recipe in mine.recipes) {
          AddRecipeToMatrix(recipe, mine);
        }
      }
    }
  }

  void AddRecipeToMatrix(MineRecipeModel recipe, MineModel mine) {
    if (!MinesMatrix.ContainsKey(recipe.producedGood.Name)) {
      MinesMatrix.Add(recipe.producedGood.Name, new List<MineModel>());
    }

    MinesMatrix[recipe.producedGood.Name].Add(mine);
  }

  /// <summary>
  /// A field holds at most one ore. Dictionary.Add throws on a duplicate field even when the
  /// assertion is off.
  /// </summary>
  public void Register(Ore ore) {
    if (DebugModes.Assertions) {
      Assert.IsFalse(Ore.ContainsKey(ore.Field), $"Cant register {ore} - another ore is already on that field!");
    }

    Ore.Add(ore.Field, ore);
  }

  public void Unregister(Ore ore) {
    if (DebugModes.Assertions) {
      Assert.IsTrue(Ore.ContainsKey(ore.Field), $"No ore registered on {ore.Field}");
    }

    Serviceable.StateService.World.ore.Remove(ore.Field);
    Ore.Remove(ore.Field);
  }

  public bool HasOre(Vector2Int field) => Ore.ContainsKey(field);

  /// <summary>
  /// An ore is available only when the field also has no map object on it.
  /// </summary>
  public bool HasAvailableOre(Vector2Int field) => HasOre(field) && Serviceable.MapService.IsFieldEmpty(field);

  /// <summary>
  /// The indexer throws KeyNotFoundException when no ore is registered on the field, so check
  /// HasOre first.
  /// </summary>
  public Ore GetOre(Vector2Int field) => Ore[field];

  public Ore[] GetOreUnder(IMapObject mapObject) => GetOreUnder(mapObject.Position.ToGrid(), mapObject.Size);

  /// <summary>
  /// Scans the footprint starting at isoPos. For example, position (3,4) with size (2,2) checks
  /// (3,4), (3,5), (4,4) and (4,5). A zero size returns an empty array.
  /// </summary>
  Ore[] GetOreUnder(Vector2Int isoPos, Vector2Int size) {
    var ores = new List<Ore>();
    for (int i = isoPos.x; i < isoPos.x + size.x; i++) {
      for (int j = isoPos.y; j < isoPos.y + size.y; j++) {
        if (HasOre(new Vector2Int(i, j))) {
          ores.Add(GetOre(new Vector2Int(i, j)));
        }
      }
    }

    return ores.ToArray();
  }
}
}
