/*
 * Moves a hex cursor to follow the pointer across the world map each frame. When the cursor enters
 * a new hex it publishes OnPointerMovedOnField, and on a click it publishes OnFieldClicked. Input
 * is ignored while locked, over UI, or while dragging the camera with the configured mouse button,
 * and during that time the cursor is hidden.
 */
using UnityEngine;

namespace Rendania.WorldMap.Controllers
{
  public class WorldMapPointer : WorldMB
  {
    [SerializeField] GameObject content;

    /// <summary>
    /// The hex last moved to; it may lie outside the map, and ReadClick checks bounds before using
    /// it.
    /// </summary>
    Vector3Int lastPicked;
    /// <summary>
    /// Set back to true only when the pointer reaches a hex different from lastPicked, so after
    /// ignored input the cursor stays hidden until the pointer changes hex.
    /// </summary>
    bool isOverField;
    float lastSoundTime;

    void Start() => SetUpUpdate(SelfUpdate);

    void SelfUpdate()
    {
      // Input is read before the click, so a click counts on the hex the pointer reached in this
      // same frame.
      ReadInput();
      ReadClick();
      AdjustView();
    }
    void AdjustView() => content.SetActive(isOverField);

    void ReadInput()
    {
      if (ShouldIgnoreInput())
      {
        isOverField = false;
        return;
      }

      var newHex = ((Vector2)WorldInputService.PointerPosition.Value).WorldToCubic();
      // Staying on the same hex neither moves the cursor, plays a sound nor republishes the event.
      if (newHex == lastPicked)
      {
        return;
      }

      isOverField = true;
      SetNewField(newHex);
      DispatchEvents();
    }

    bool ShouldIgnoreInput() =>
      MB.InputService.IsLocked()
        || MB.InputService.IsOverUI()
        || MB.InputService.IsWorldDragging(MB.ClientPrefsService.CameraMovementMouseButton.Value);

    void ReadClick()
    {
      // Clicks outside the map or during ignored input are dropped.
      if (ShouldIgnoreInput() || !IsInBounds(lastPicked) || !MB.InputService.IsWorldClicked())
      {
        return;
      }

      PickField();
    }

    bool IsInBounds(Vector3Int newHex) => WorldMapService.InBounds(newHex);
    void DispatchEvents() =>
      WorldBlackboardService.OnPointerMovedOnField.OnNext(lastPicked);

    void SetNewField(Vector3Int newHex)
    {
      transform.position = newHex.CubicToWorld();
      lastPicked = newHex;
      PlayPickSound();
    }

    void PlayPickSound()
    {
      // Unscaled time keeps the cooldown running while time is paused. With a cooldown of 0.1 and
      // the last sound at 5.0, a move at 5.05 is silent and a move at 5.1 plays.
      if (Time.unscaledTime < lastSoundTime + MB.Sounds.WorldPointerMoveCooldown)
      {
        return;
      }

      lastSoundTime = Time.unscaledTime;
      MB.SoundsManager.PlaySoundEffect(MB.Sounds.WorldPointerMove);
    }

    void PickField() => WorldBlackboardService.OnFieldClicked.OnNext(lastPicked);

    void EditorSetUp() => this.EnsureComponent(content, out content, "Content");
  }
}
