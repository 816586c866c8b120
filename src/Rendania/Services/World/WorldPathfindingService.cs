/*
 * Finds a cheapest path between world fields for a faction with a uniform-cost search over
 * adjacent fields, weighted by each field's pathfinding cost. The frontier, cost and predecessor
 * tables are fields reused by every search: CreateSteps clears and fills them, and
 * CreatePathFromSteps then walks them back from the goal. InRange and PathExist build on GetPath.
 */
using System.Collections.Generic;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Services.World {
public class WorldPathfindingService : Service, IWorldPathfindingService {
	private readonly PriorityQueue<WorldField> frontier = new PriorityQueue<WorldField>();
	private readonly Dictionary<WorldField, float> costSoFar = new Dictionary<WorldField, float>();
	private readonly Dictionary<WorldField, WorldField> cameFrom = new Dictionary<WorldField, WorldField>();

	public List<WorldField> GetPath(Vector3Int @from, Vector3Int to, string faction) =>
		GetPath(Serviceable.WorldMapService.GetField(from), Serviceable.WorldMapService.GetField(to), faction);

	public List<WorldField> GetPath(WorldField from, WorldField to, string faction) {
		// The same field returns a one-field path before any movement check runs.
		if (from == to)
			return new List<WorldField> { from };

		if (!CanMoveTo(faction, from) || !CanMoveTo(faction, to))
			return null;

		CreateSteps(from, to, faction);

		if (!cameFrom.ContainsKey(to))
			return null;

		return CreatePathFromSteps(from, to);
	}

	private void CreateSteps(WorldField start, WorldField goal, string faction) {
		frontier.Clear();
		frontier.Enqueue(start, 0);

		cameFrom.Clear();
		cameFrom[start] = null;

		costSoFar.Clear();
		costSoFar[start] = 0;

		while (frontier.Count > 0) {
			var current = frontier.Dequeue();

			if (current == goal)
				break;

			foreach (var next in current.AdjacentFields) {
				if (!CanMoveTo(faction, next))
					continue;

				var newCost = costSoFar[current] + next.GetPathfinidngCost();

				// A field is enqueued again whenever a cheaper route to it is found, so the
				// frontier can hold the same field more than once.
				if (!costSoFar.ContainsKey(next) || newCost < costSoFar[next]) {
					costSoFar[next] = newCost;
					frontier.Enqueue(next, newCost);
					cameFrom[next] = current;
				}
			}
		}
	}

	private bool CanMoveTo(string faction, WorldField field) {
		if (field.State.IsBlocked)
			return false;

		// A null faction may only move onto revealed fields.
		if (faction == null && !Serviceable.WorldMapService.IsRevealed(field.CubicPos))
			return false;

		return IsFactionMatching(faction, field);
	}

	private bool IsFactionMatching(string faction, WorldField field) =>
		Serviceable.WorldMapService.IsFactionMatching(faction, field);

	private List<WorldField> CreatePathFromSteps(WorldField from, WorldField to) {
		var current = to;
		var path = new List<WorldField>();

		while (current != from) {
			path.Add(current);
			current = cameFrom[current]!;
		}

		path.Add(from);
		path.Reverse();

		return path;
	}

	private int GetHeuristic(WorldField field1, WorldField field2) => field1.CubicPos.CubicDistanceTo(field2.CubicPos);

	public bool InRange(WorldField from, WorldField to, string faction, int range) {
		if (from.CubicPos.CubicDistanceTo(to.CubicPos) > range)
			return false;

		var path = GetPath(from, to, faction);

		// The path counts fields, so its steps are Count - 1 and must be below range: with range
		// 3, a 3-field path (2 steps) passes and a 4-field path does not.
		return path != null && path.Count - 1 < range;
	}

	public bool PathExist(WorldField from, WorldField to, string faction) => GetPath(from, to, faction) != null;
}
}
