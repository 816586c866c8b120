/*
 * A new game takes its seed and map from the meta game conditions, seeds MapRandom, lets
 * MapGenerator fill the world state and marks it generated. A stored game only reseeds MapRandom
 * from the saved seed. Either way CreateMap then sizes the map and road grids, creates one field
 * per stored field state, and spawns the natural resources, deposits, springs and ore.
 */
using Cysharp.Threading.Tasks;
using Rendania.Controller.Generator;
using Rendania.Controllers.Generator;
using Rendania.MapObjects;
using Rendania.Model.State;
using Rendania.View;
using UnityEngine;

namespace Rendania.Services {
// Makes the settlement's map: a new game generates it into the game's state from the biome's generation data and
// the game's seed; then (and for a stored game) the fields and map objects of the state are put on the map.
public class MapGenerationService : GameService, IMapGenerationService {
  /// <summary>
  /// Seeded once per load, so every later reader continues the same sequence. CreateMapRandom
  /// instead gives a new generator that restarts from the seed.
  /// </summary>
  public System.Random MapRandom { get; private set; }

  int seed;

  GameWorldState World => StateService.World;

  protected override IService[] GetDependencies() => new IService[] { StateService, BiomeService, EffectsService };

  protected override UniTask OnLoading() {
    if (World.generated) {
      // Reseeding with the stored seed gives MapRandom the same start it had at generation.
      InitRandom(World.seed);
    } else {
      Generate();
    }

    CreateMap();
    return base.OnLoading();
  }

  void Generate() {
    var conditions = MetaStateService.GameConditions;
    InitRandom(conditions.seed);
    World.seed = conditions.seed;
    World.map = conditions.map;
    // MapGenerator receives both the shared MapRandom and the raw seed.
    new MapGenerator(GetGenerationModel(), Settings.GetMap(World.map), MapRandom, seed).Generate(World);
    SetMapGenerated();
  }

  BiomGenerationModel GetGenerationModel() {
    // When an effect sets a generation override, it replaces the biome's generation model.
    var generationOverride = EffectsService.MapGenerationOverride.Value;
    return generationOverride != null ? generationOverride : BiomeService.Generation;
  }

  void CreateMap() {
    // SetNewGrid runs before any field or object is created, building MapService's object and
    // walkability grids at this size.
    var grid = new Map<Field>(World.fields.width, World.fields.height);
    MapService.SetNewGrid(grid);
    RoadsService.SetNewGrid(grid.width, grid.height);

    var prefab = Settings.GetMap(World.map).fieldPrefab;
    foreach (var state in World.fields.objects) {
      var field = Object.Instantiate(prefab);
      grid.Set(state.position.x, state.position.y, field);
      field.SetUp(state);
    }

    foreach (var resource in World.naturalResources.Values) {
      MapObjectsSpawner.Spawn(resource);
    }
    foreach (var deposit in World.deposits.Values) {
      MapObjectsSpawner.Spawn(deposit);
    }
    foreach (var spring in World.springs.Values) {
      MapObjectsSpawner.Spawn(spring);
    }
    foreach (var ore in World.ore.Values) {
      MapObjectsSpawner.Spawn(ore);
    }
  }

  public void SetMapGenerated() => World.generated = true;

  public void InitRandom(int seed) {
    this.seed = seed;
    MapRandom = CreateMapRandom();
  }

  public System.Random CreateMapRandom() => new System.Random(seed);
}
}
