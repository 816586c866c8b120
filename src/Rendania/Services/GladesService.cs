using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services {
// The glades of the map still under the fog. The initial glade is revealed when a game starts; any other glade when
// a natural resource next to one of its fields is cut. A revealed glade puts its deposits, ore and springs on the map;
// its relics and buildings stay listed in its state for those who place buildings.
public class GladesService : GameService, IGladesService {
  static readonly Vector2Int[] Directions = { Vector2Int.up, Vector2Int.down, Vector2Int.left, Vector2Int.right };

  readonly Subject<Vector2Int> fieldMadeAccessibleSubject = new Subject<Vector2Int>();
  readonly Subject<GladeState> gladeRevealedSubject = new Subject<GladeState>();
  readonly Dictionary<Vector2Int, GladeState> gladesFields = new Dictionary<Vector2Int, GladeState>();

  public IObservable<Vector2Int> OnFieldMadeAccessible => fieldMadeAccessibleSubject;
  public IObservable<GladeState> OnGladeRevealed => gladeRevealedSubject;

  public List<GladeState> Glades { get; } = new List<GladeState>();

  GameWorldState World => StateService.World;

  protected override IService[] GetDependencies() => new IService[] { StateService, MapGenerationService };

  protected override UniTask OnLoading() {
    // Only undiscovered glades are tracked; a revealed glade is in neither Glades nor
    // gladesFields.
    foreach (var glade in World.glades.Where(g => !g.wasDiscovered)) {
      Glades.Add(glade);
      // Add throws if two glades claim the same field.
      glade.fields.ForEach(f => gladesFields.Add(f, glade));
    }

    ResourcesService.OnResourceRemoved.Subscribe(OnResourceRemoved).AddTo(destroyDisposables);
    // This requires at least one glade; glades[0] is the initial glade and is revealed only while
    // still undiscovered.
    if (!World.glades[0].wasDiscovered) {
      Reveal(World.glades[0]);
    }

    return base.OnLoading();
  }

  void OnResourceRemoved(NaturalResource resource) {
    // This is sent for every cut resource, including one next to no glade.
    fieldMadeAccessibleSubject.OnNext(resource.Field);
    foreach (var direction in Directions) {
      // Only the four orthogonal neighbours count, so a diagonal glade stays hidden. A resource
      // bordering two glades reveals both.
      var glade = GetGlade(resource.Field + direction);
      if (glade != null) {
        Reveal(glade);
      }
    }
  }

  void Reveal(GladeState glade) {
    // The glade leaves the lookup first, so its other fields next to the same resource find
    // nothing and it is never revealed twice. The event comes after its objects are on the map.
    glade.wasDiscovered = true;
    Glades.Remove(glade);
    glade.fields.ForEach(f => gladesFields.Remove(f));
    SpawnObjects(glade);

    gladeRevealedSubject.OnNext(glade);
  }

  // the glade's objects move to the world's state and onto the map
  void SpawnObjects(GladeState glade) {
    foreach (var deposit in glade.deposits) {
      // Add throws if the world already has an object on that field.
      World.deposits.Add(deposit.field, deposit);
      MapObjectsSpawner.Spawn(deposit);
    }

    foreach (var ore in glade.ore) {
      World.ore.Add(ore.field, ore);
      MapObjectsSpawner.Spawn(ore);
    }

    foreach (var spring in glade.springs) {
      World.springs.Add(spring.field, spring);
      MapObjectsSpawner.Spawn(spring);
    }

    // The glade is emptied so that its objects are held only in the world's state.
    glade.deposits.Clear();
    glade.ore.Clear();
    glade.springs.Clear();
  }


  public GladeState GetGlade(Vector2Int pos) => gladesFields.GetSafe(pos);
  public bool IsGlade(Vector2Int pos) => gladesFields.ContainsKey(pos);

  public bool IsInitialGlade(GladeState glade) => glade == World.glades[0];
  public bool IsNotInitialGlade(GladeState glade) => !IsInitialGlade(glade);

  /// <summary>
  /// This relies on DangerLevel being ordered, with Forbidden at or above Dangerous.
  /// </summary>
  public bool IsDangerous(GladeState glade) => GetDangerLevel(glade) >= DangerLevel.Dangerous;
  public bool IsForbidden(GladeState glade) => GetDangerLevel(glade) >= DangerLevel.Forbidden;
  public DangerLevel GetDangerLevel(GladeState glade) => glade.dangerLevel;

  public string GetDebugGladeName(Vector2Int pos) => GetGlade(pos)?.model;

  public Vector2Int GetFieldInTheMiddle(GladeState glade) =>
    new Vector2Int((int)glade.fields.Average(f => f.x), (int)glade.fields.Average(f => f.y));

  public float GetDistanceToOrigin(GladeState glade) => Vector2.Distance(GetFieldInTheMiddle(glade), World.origin);
}
}
