/*
 * Each frame after loading, this reads the pointer's ground position and derives the hovered and
 * picked map objects from it. UpdateInput runs in a fixed order: first the pointer position, then
 * the hovered object, then the click. Highlighting is driven only by changes to MouseoverObject.
 * While an object is focused through ObjectFocused, it stands in for the hovered object, and world
 * clicks are not processed.
 */
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;

namespace Rendania.Services {
// The pointer on the settlement's map: the world point under it (and its field's corner), the map object it is
// over (highlighted while it is) and the one the player picked with a click. An object being placed holds the
// pointer: it is the one under it, and clicks are its own.
public class GameInputService : GameService, IGameInputService {
  public ReactiveProperty<Vector3> PointerPosition { get; } = new ReactiveProperty<Vector3>();
  public ReactiveProperty<Vector3> PointerRoundedPosition { get; } = new ReactiveProperty<Vector3>();
  public ReactiveProperty<IMapObject> MouseoverObject { get; } = new ReactiveProperty<IMapObject>();
  public ReactiveProperty<IMapObject> PickedObject { get; } = new ReactiveProperty<IMapObject>();

  private readonly Plane ground = new Plane(Vector3.up, Vector3.zero);
  private IMapObject focused;
  private IMapObject highlighted;

  protected override UniTask OnLoading() {
    AddServicesLoadingCallback(SetUpUpdate);
    return UniTask.CompletedTask;
  }

  private void SetUpUpdate() {
    // Subscribed before the update loop starts. ReactiveProperty skips equal values, so Highlight
    // runs only when the hovered object changes, not on every frame.
    MouseoverObject.Subscribe(Highlight).AddTo(destroyDisposables);
    Serviceable.RXService.EveryUpdate()
      .Subscribe(_ => UpdateInput())
      .AddTo(destroyDisposables);
  }

  private void UpdateInput() {
    bool overMap = IsPointerOverMap();
    // Off the map the position is not cleared: PointerPosition and PointerRoundedPosition keep
    // their last values.
    if (overMap)
      UpdatePointer();

    // With a focused object, it wins whatever the pointer does. With no focus and the pointer over
    // UI, the value is null, which unhighlights the last object.
    MouseoverObject.Value = focused ?? (overMap ? GetObjectUnderPointer() : null);

    if (overMap && focused == null && Serviceable.InputService.IsWorldClicked())
      Click(MouseoverObject.Value);
  }

  private bool IsPointerOverMap() =>
    !Serviceable.InputService.IsOverUI() && !Serviceable.InputService.IsLocked() && Application.isFocused;

  private void UpdatePointer() {
    var ray = Serviceable.GameController.MainCamera.ScreenPointToRay(Input.mousePosition);
    // Plane.Raycast fails when the ray is parallel to the ground or meets it behind the camera.
    // The pointer then keeps its previous values.
    if (!ground.Raycast(ray, out float enter))
      return;

    PointerPosition.Value = ray.GetPoint(enter);
    PointerRoundedPosition.Value = PointerPosition.Value.RoundToGrid();
  }

  private IMapObject GetObjectUnderPointer() {
    var field = PointerPosition.Value.ToGrid();
    if (!Serviceable.MapService.InBounds(field))
      return null;

    // An object on the field takes precedence. Otherwise the field itself is returned, so bare
    // ground can be hovered and picked as well.
    return Serviceable.MapService.GetObjectOn(field) ?? Serviceable.MapService.GetField(field);
  }

  private void Highlight(IMapObject mapObject) {
    // A highlighted object may have been destroyed since; UnHighlight is skipped for it.
    if (highlighted != null && !highlighted.Destroyed)
      highlighted.UnHighlight();

    highlighted = mapObject;
    highlighted?.Highlight();
  }

  private void Click(IMapObject mapObject) {
    if (mapObject != null && mapObject.CanBePicked())
      Pick(mapObject);
    else
      Unpick();
  }

  public void Pick(IMapObject mapObject) {
    // Picking the object already picked skips Unpick, so it gets Pick called again without an
    // Unpick in between.
    if (PickedObject.Value != mapObject)
      Unpick();

    PickedObject.Value = mapObject;
    mapObject.Pick();
  }

  private void Unpick() {
    if (PickedObject.Value != null && !PickedObject.Value.Destroyed)
      PickedObject.Value.Unpick();

    PickedObject.Value = null;
  }

  public void ObjectFocused(IMapObject mapObject) => focused = mapObject;

  public void ObjectUnfocused(IMapObject mapObject) {
    // A call for an object that is not the focused one is ignored, so a stale unfocus cannot clear
    // a newer focus.
    if (focused == mapObject)
      focused = null;
  }
}
}
