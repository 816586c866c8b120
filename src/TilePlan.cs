/*
 * A pooled preview marker, placed either from a path node rounded to the grid or from a grid
 * position, and hidden for reuse.
 */
using Rendania;
using Pathfinding;
using UnityEngine;

public class TilePlan : GameMB {

    public void SetUp(GraphNode graphNode) {
		transform.position = ((Vector3)graphNode.position).RoundToGrid();
		SetActive(true);
	}

	public void SetUp(Vector2Int pos) {
		transform.position = pos.ToWorld();
		SetActive(true);
	}

	public void Hide() {
		SetActive(false);
	}
}
