/*
 * Each frame, once input loading has finished, moves a sprite marker onto the map object under the
 * pointer and sizes it to that object; pointer lock events hide it.
 */
using Rendania;
using Rendania.Controller;
using Rendania.View;
using System;
using UnityEngine;
using UniRx;

public class FieldMarkerController : LockableMB {

	[SerializeField] private SpriteRenderer sprite;


	void Start() {
		GameInputService.AddLoadingCallback(SetUp);
		GameBlackboardService.OnPointerLocked.Subscribe(Lock);
		GameBlackboardService.OnPointerReleased.Subscribe(Release);
	}

	private void SetUp() {
		RXService.EveryUpdate().Subscribe(_ => UpdateMarker(GameInputService.MouseoverObject.Value)).AddTo(this);
	}

	private void UpdateMarker(IMapObject mapObject) {
		// With nothing under the pointer, the marker goes back to one tile but keeps its last
		// position.
		if (mapObject == null || mapObject.Destroyed) {
			SetSize(Vector2Int.one);
			return;
		}
		SetSize(mapObject.Size);
		transform.position = mapObject.Position;

		SetVisiable(mapObject);
	}

	private void SetVisiable(IMapObject mapObject) {
		// The sprite is hidden over glade fields; this switch is separate from the game-object
		// toggle in ValidateLock.
		sprite.enabled = !GladesService.IsGlade(mapObject.Field);
	}

	private void SetSize(Vector2Int size) {
		sprite.size = size;
	}

	protected override void ValidateLock() {
		sprite.SetActive(!IsLocked());
	}
}
