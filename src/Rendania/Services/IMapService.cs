/*
 * Grid access for the map: field and object lookups, placement and removal, placement checks,
 * traversability and bounds. Most queries come in pairs that take either a Vector2Int or separate
 * x and y ints.
 */
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.Controller.Generator;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.View;
using UniRx;
using UnityEngine;

namespace Rendania.Services {
public interface IMapService : IGameService {
  Map<Field> Fields { get; }
  Field GetField(Vector2Int pos);
  Field GetField(int x, int y);
  IMapObject GetObjectOn(Vector2Int pos);
  IMapObject GetObjectOn(int x, int y);
  void SetNewGrid(Map<Field> grid);
  void PlaceOnGrid(IMapObject mapObject);
  void RemoveFromGrid(IMapObject mapObject);
  bool CanPlaceOnGrid(IMapObjectModel model, Vector2Int field, int rotation);
  /// <summary>
  /// This overload takes an already created IMapObject and a GridCheck, while the one above takes
  /// only the model, field and rotation.
  /// </summary>
  bool CanPlaceOnGrid(IMapObject mapObject, Vector2Int field, int rotation, GridCheck check);
  bool IsFieldAvailableFor(IMapObject mapObject, int x, int y, int rotation, GridCheck check);
  bool IsFieldEmpty(int x, int y);
  bool IsFieldEmpty(Vector2Int field);
  void SetTraversable(int x, int y, bool traversable);
  void SetTraversable(Vector2Int field, bool traversable);
  void SetTraversable(List<Vector2Int> fields, bool traversable);
  bool IsTraversable(int x, int y);
  bool IsTraversable(Vector2Int field);
  bool InBounds(int x, int y);
  bool InBounds(Vector2Int field);
  /// <summary>
  /// InBounds also accepts a world-space Vector3, so callers can test a position without turning it
  /// into a field first.
  /// </summary>
  bool InBounds(Vector3 position);
}
}
