/*
 * Exposes the pointer's world position, both raw and rounded, and the map objects under the
 * pointer and picked. All four are ReactiveProperty values, so a new subscriber gets the current
 * one at once. ObjectFocused, ObjectUnfocused and Pick each take an IMapObject to report changes.
 */
using Rendania.Buildings;
using Rendania.Controller.Buildings;
using Rendania.MapObjects;
using Rendania.Model;
using QFSW.QC.Actions;
using UniRx;
using UnityEngine;

namespace Rendania.Services {
public interface IGameInputService : IGameService {
  ReactiveProperty<Vector3> PointerPosition { get; }
  ReactiveProperty<Vector3> PointerRoundedPosition { get; }
  ReactiveProperty<IMapObject> MouseoverObject { get; }
  ReactiveProperty<IMapObject> PickedObject { get; }
  void ObjectFocused(IMapObject mapObject);
  void ObjectUnfocused(IMapObject mapObject);
  void Pick(IMapObject mapObject);
}
}
