/*
 * SetNewGrid must be called first. It sizes the object and blocked grids to the field grid and
 * fits the A* grid graph to them. Placing or removing an object writes it into every field its
 * shape blocks and keeps the blocked grid and the nodes' walkability in step. The placement checks
 * walk the same field set, and a GridCheck mask chooses which conditions apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using Rendania.Controller.Generator;
using Rendania.Model;
using Rendania.View;
using UnityEngine;

namespace Rendania.Services {
// The settlement's grid: its fields, the object standing on each field and which fields can be walked
// (kept in the pathfinding graph too, whose node (x, y) is the field (x, y)).
public class MapService : GameService, IMapService {
  public Map<Field> Fields { get; private set; }

  /// <summary>
  /// The object standing on each field; null where the field is free.
  /// </summary>
  Map<IMapObject> objects;
  /// <summary>
  /// True where a field can't be walked; mirrors the graph nodes' Walkable flag.
  /// </summary>
  Map<bool> blocked;
  GridGraph graph;

  public Field GetField(Vector2Int pos) => Fields.Get(pos);
  public Field GetField(int x, int y) => Fields.Get(x, y);

  public IMapObject GetObjectOn(Vector2Int pos) => GetObjectOn(pos.x, pos.y);
  /// <summary>
  /// Positions out of bounds give null instead of reaching the grid.
  /// </summary>
  public IMapObject GetObjectOn(int x, int y) => InBounds(x, y) ? objects.Get(x, y) : null;

  public void SetNewGrid(Map<Field> grid) {
    Fields = grid;
    objects = new Map<IMapObject>(grid.width, grid.height);
    blocked = new Map<bool>(grid.width, grid.height);
    SetUpPathfinding(grid.width, grid.height);
  }

  void SetUpPathfinding(int width, int height) {
    // Reuses the active AstarPath if there is one, otherwise creates one on a new GameObject.
    var astar = AstarPath.active != null ? AstarPath.active : new GameObject("Pathfinding").AddComponent<AstarPath>();
    graph = astar.data.gridGraph;
    // With its centre at half the width and height and node size 1, node (x, y) spans world x to
    // x+1 and z y to y+1.
    graph.center = new Vector3(width / 2f, 0f, height / 2f);
    graph.SetDimensions(width, height, 1f);
  }

  public void PlaceOnGrid(IMapObject mapObject) {
    foreach (var field in GetFieldsOf(mapObject, mapObject.Field, mapObject.Rotation)) {
      objects.Set(field.x, field.y, mapObject);
      // A traversable object leaves walkability as it was; only a blocking object marks its
      // fields.
      if (!mapObject.IsTraversable) {
        SetTraversable(field, false);
      }
    }
  }

  public void RemoveFromGrid(IMapObject mapObject) {
    foreach (var field in GetFieldsOf(mapObject, mapObject.Field, mapObject.Rotation)) {
      // Only fields still holding this object are cleared, so removing it never wipes an object
      // placed there later. Walkability returns to the field's own value, not simply to true.
      if (InBounds(field) && objects.Get(field) == mapObject) {
        objects.Set(field.x, field.y, null);
        SetTraversable(field, GetField(field).IsTraversable);
      }
    }
  }

  public bool CanPlaceOnGrid(IMapObjectModel model, Vector2Int field, int rotation) {
    // For a model not yet built, every field its shape blocks at that rotation must be in bounds,
    // empty and not a glade, and each field's type must suit the model.
    return GetFields(field, model.GetSize(rotation), (x, y) => model.BlocksField(x, y, rotation), (x, y) => model.TransformField(x, y, rotation))
      .All(f => IsAvailable(f.x, f.y, null, GridCheck.Grid | GridCheck.Glades) && model.CanBePlacedOn(GetField(f).Type));
  }

  public bool CanPlaceOnGrid(IMapObject mapObject, Vector2Int field, int rotation, GridCheck check) {
    return GetFieldsOf(mapObject, field, rotation).All(f => IsFieldAvailableFor(mapObject, f.x, f.y, rotation, check));
  }

  public bool IsFieldAvailableFor(IMapObject mapObject, int x, int y, int rotation, GridCheck check) {
    // The Self flag adds the object's own check of each field.
    return IsAvailable(x, y, mapObject, check) && (!check.HasFlag(GridCheck.Self) || mapObject.CanBePlacedOn(GetField(x, y)));
  }

  // in bounds, and free of other objects and of unrevealed glades as far as the check asks
  bool IsAvailable(int x, int y, IMapObject self, GridCheck check) {
    if (!InBounds(x, y)) {
      return false;
    }

    var current = objects.Get(x, y);
    // Grid requires the field to be empty. GridOnlyOthers also lets the object's own current spot
    // pass, so a move can overlap where it stands. Glades rejects glade fields.
    return (!check.HasFlag(GridCheck.Grid) || current == null)
      && (!check.HasFlag(GridCheck.GridOnlyOthers) || current == null || current == self)
      && (!check.HasFlag(GridCheck.Glades) || !GladesService.IsGlade(new Vector2Int(x, y)));
  }

  IEnumerable<Vector2Int> GetFieldsOf(IMapObject mapObject, Vector2Int field, int rotation) {
    // An odd difference from the current rotation swaps width and depth: a 2x3 object at rotation
    // 0, checked at rotation 1, spans 3x2. Here (0 - 1) % 2 is -1, which is not 0, so it swaps
    // too.
    var size = (rotation - mapObject.Rotation) % 2 == 0 ? mapObject.Size : new Vector2Int(mapObject.Size.y, mapObject.Size.x);
    return GetFields(field, size, (x, y) => mapObject.BlocksField(x, y, rotation), (x, y) => mapObject.TransformField(x, y, rotation));
  }

  /// <summary>
  /// Walks the local cells of the footprint, keeps those the shape blocks and offsets each by its
  /// transform from the origin. The result is lazy and is enumerated anew on each use.
  /// </summary>
  static IEnumerable<Vector2Int> GetFields(Vector2Int origin, Vector2Int size, Func<int, int, bool> blocks, Func<int, int, Vector2Int> transform) {
    for (int x = 0; x < size.x; x++) {
      for (int y = 0; y < size.y; y++) {
        if (blocks(x, y)) {
          yield return origin + transform(x, y);
        }
      }
    }
  }

  public bool IsFieldEmpty(int x, int y) => InBounds(x, y) && objects.Get(x, y) == null;
  public bool IsFieldEmpty(Vector2Int field) => IsFieldEmpty(field.x, field.y);

  public void SetTraversable(int x, int y, bool traversable) {
    blocked.Set(x, y, !traversable);
    // Callers must pass fields in bounds; unlike the getters, this has no bounds check.
    graph.GetNode(x, y).Walkable = traversable;
  }

  public void SetTraversable(Vector2Int field, bool traversable) => SetTraversable(field.x, field.y, traversable);

  public void SetTraversable(List<Vector2Int> fields, bool traversable) {
    foreach (var field in fields) {
      SetTraversable(field, traversable);
    }
  }

  /// <summary>
  /// Fields out of bounds count as not traversable.
  /// </summary>
  public bool IsTraversable(int x, int y) => InBounds(x, y) && !blocked.Get(x, y);
  public bool IsTraversable(Vector2Int field) => IsTraversable(field.x, field.y);

  public bool InBounds(int x, int y) => Fields.InBounds(x, y);
  public bool InBounds(Vector2Int field) => Fields.InBounds(field);
  public bool InBounds(Vector3 position) => InBounds(position.ToGrid());
}
}
