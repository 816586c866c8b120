/*
 * Lets the player drag a rectangle on the grid and marks every Grass field inside it that has no
 * construction. SetUp anchors the drag at the pointer's tile and polls the pointer each update.
 * The selection frame follows every frame, but the tile markers are rebuilt only when the
 * rectangle changes, reusing pooled TilePlan objects. GetPositions reads the last rectangle and
 * tests each field again.
 */
using Rendania;
using Rendania.Controller;
using Rendania.WorldMap;
using Rendania.Model;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FieldsPlanner : GameMB, IConstructionPlanner {

	[SerializeField] private SpriteRenderer selectionFrame;
	[SerializeField] private GameObject content;
	[SerializeField] private TilePlan planPrefab;

	private List<TilePlan> plans = new List<TilePlan>();
	private Vector2Int initialPos;
	private IDisposable routine;
	private RectInt lastFrameRect;

	public void SetUp() {
		initialPos = GameInputService.PointerPosition.Value.ToGrid();
		selectionFrame.transform.localPosition = initialPos.ToWorld();
		SetUpRoutine();
		content.SetActive(true);
	}

	/// <summary>
	/// Disposing first keeps repeated SetUp calls from stacking subscriptions; the direct call
	/// sizes the frame before the first update.
	/// </summary>
	private void SetUpRoutine() {
		routine?.Dispose();
		routine = RXService.EveryUpdate().Subscribe(UpdateSelection);
		UpdateSelection();
	}

	public void Cancel() {
		content.SetActive(false);
		routine?.Dispose();
		routine = null;
	}

	public List<Vector2Int> GetPositions() {
		var positions = new List<Vector2Int>();
		var rect = lastFrameRect;
		for(int x = rect.x; x < rect.xMax; x++) {
			for(int y = rect.y; y < rect.yMax; y++) {
				if (IsAvaiable(x, y)) {
					positions.Add(new Vector2Int(x, y));
				}
			}
		}
		return positions;
	}

	private void UpdateSelection() {
		var selectedPos = GameInputService.PointerPosition.Value.ToGrid();
		// The extra 1 makes both corners inclusive: anchor (2,5) and pointer (0,7) give x 0, y 5,
		// width 3 and height 3, so a click without a drag gives one tile.
		var rect = FromDragPoints(initialPos, selectedPos, 1, 1);
		selectionFrame.transform.localPosition = new Vector3(rect.x, 0, rect.y);
		selectionFrame.size = new Vector2(rect.width, rect.height);
		if (!rect.Equals(lastFrameRect)) {
			UpdateHighlight(rect);
		}
		lastFrameRect = rect;
	}

	private void UpdateHighlight(RectInt rect) {
		int planIndex = 0;
		for(int x = rect.x; x < rect.xMax; x++) {
			for(int y = rect.y; y < rect.yMax; y++) {
				if (IsAvaiable(x, y)) {
					GetPlan(planIndex++).SetUp(new Vector2Int(x, y));
				}
			}
		}

		// Plans left over from a larger previous rectangle are hidden, not destroyed.
		for(; planIndex < plans.Count; planIndex++) {
			plans[planIndex].Hide();
		}
	}

	private bool IsAvaiable(int x, int y) {
		return
			MapService.Fields.Get(x, y).Type == FieldType.Grass &&
			ConstructionService.IsGridEmpty(x, y);
	}

	private TilePlan GetPlan(int index) {
		if (index >= plans.Count) {
			plans.Add(Instantiate(planPrefab, content.transform));
		}
		return plans[index];
	}

	private RectInt FromDragPoints(Vector2Int P1, Vector2Int P2, int extraWidth, int extraHeight) {
		return new RectInt(
			Mathf.Min(P1.x, P2.x),
			Mathf.Min(P1.y, P2.y),
			Mathf.Abs(P1.x - P2.x) + extraWidth,
			Mathf.Abs(P1.y - P2.y) + extraHeight
		);
	}


	
	private void EditorSetUp() {
	}
}
