/*
 * Previews a road from the tile where the drag started to the pointer, using an A* Seeker, and
 * places pooled TilePlan markers on each path node. Only one path request runs at a time, and each
 * finished path redraws the markers and frees the per-update poll to send the next request.
 * GetPositions turns the last path into grid positions, or returns just the start tile for a click
 * without a drag.
 */
using Rendania;
using Rendania.Controller;
using Rendania.WorldMap;
using Rendania.Model;
using System;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class RoadPlanner : GameMB, IConstructionPlanner {

	[SerializeField] private TilePlan planPrefab;
	[SerializeField] private Transform roadsParent;
	[SerializeField] private Seeker seeker;

	private List<TilePlan> plans = new List<TilePlan>();
	private Vector3 initialPos;
	private Vector3 endPos;
	private bool calculating;
	private IDisposable routine;
	private Path lastPath;

	public void SetUp() {
		SetUpInitialPos();
		SetUpRoutine();
		UpdatePlan();
	}

	private void SetUpRoutine() {
		if (routine == null) {
			routine = RXService.EveryUpdate().Subscribe(UpdatePlan);
		}
	}

	public void Cancel() {
		HideAll();
		routine?.Dispose();
		routine = null;
		// Cleared so that a later SetUp can send a request at once even if a path was still
		// pending.
		calculating = false;
	}

	private void SetUpInitialPos() {
		initialPos = GameInputService.PointerPosition.Value;
	}

	private void UpdatePlan() {
		// A request is still in flight; the next update tries again after OnPathReady clears the
		// flag.
		if (calculating) {
			return;
		}
		calculating = true;
		endPos = GameInputService.PointerPosition.Value;
		seeker.StartPath(initialPos, GameInputService.PointerPosition.Value, OnPathReady);
	}

	private void OnPathReady(Path p) {
		// A result that arrives after Cancel is dropped, so the hidden markers stay hidden.
		if (routine == null) {
			return;
		}

		// A single-node path from an occupied field to the same object is emptied, so no marker is
		// shown.
		if (WasClickedOnUnavailableLocation(p)) {
			p.path.Clear();
		}
		
		for(int i = 0; i < p.path.Count; i++) {
			UpdatePlan(i, p.path[i]);
		}

		for(int i = p.path.Count; i < plans.Count; i++) {
			plans[i].Hide();
		}

		lastPath = p;
		calculating = false;
	}

	private void UpdatePlan(int index, GraphNode graphNode) {
		GetPlan(index).SetUp(graphNode);
	}

	private TilePlan GetPlan(int index) {
		if (index >= plans.Count) {
			plans.Add(Instantiate(planPrefab, roadsParent));
		}
		return plans[index];
	}

	private void HideAll() {
		foreach(var plan in plans) {
			plan.Hide();
		}
	}

	public List<Vector2Int> GetPositions() {
		if (initialPos.ToGrid() == endPos.ToGrid()) {
			return GetOneClickPos();
		}

		if (lastPath == null || lastPath.path == null) {
			return new List<Vector2Int>();
		}

		return lastPath.path.ConvertAll(ToField);
	}

	private List<Vector2Int> GetOneClickPos() {
		return new List<Vector2Int>() {
			initialPos.ToGrid()
		};
	}

	private Vector2Int ToField(GraphNode node) {
		Vector3 pos = (Vector3)node.position;
		return pos.ToGrid();
	}

	private bool WasClickedOnUnavailableLocation(Path p) {
		if (p.path.Count != 1) {
			return false;
		}
		if (MapService.IsFieldEmpty(initialPos.ToGrid())) {
			return false;
		}
		return MapService.GetObjectOn(initialPos.ToGrid()) == MapService.GetObjectOn(endPos.ToGrid());
	}
}
