// Stand-in for the A* Pathfinding Project (Pathfinding namespace, AstarPath): a grid graph of walkable nodes and
// a Seeker that computes real A* paths over it. The scene's graph is not scanned from colliders (there is no
// physics): every node is walkable until code sets node.Walkable = false. Unless set otherwise, the graph is
// 256 x 256 nodes of size 1 whose positions are the integer points (x, 0, z), x and z in 0..255, joined to their
// four orthogonal neighbours; a point belongs to the node nearest to it, as in A*'s grid graphs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    // A position in millimetres, as A* keeps node positions.
    public struct Int3 : IEquatable<Int3>
    {
        public const float FloatPrecision = 1000f;
        public const float PrecisionFactor = 0.001f;

        public int x;
        public int y;
        public int z;

        public Int3(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static explicit operator Int3(Vector3 v)
            => new Int3((int)Math.Round(v.x * FloatPrecision), (int)Math.Round(v.y * FloatPrecision), (int)Math.Round(v.z * FloatPrecision));

        public static explicit operator Vector3(Int3 v) => new Vector3(v.x * PrecisionFactor, v.y * PrecisionFactor, v.z * PrecisionFactor);

        public static bool operator ==(Int3 a, Int3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Int3 a, Int3 b) => !(a == b);
        public bool Equals(Int3 other) => this == other;
        public override bool Equals(object other) => other is Int3 i && this == i;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"( {x}, {y}, {z})";
    }

    public abstract class GraphNode
    {
        public Int3 position;
        public bool Walkable { get; set; } = true;
        public uint Penalty { get; set; }
        public int NodeIndex { get; internal set; }
    }

    public class GridNode : GraphNode
    {
        public int XCoordinateInGrid { get; internal set; }
        public int ZCoordinateInGrid { get; internal set; }
    }

    public enum NumNeighbours
    {
        Four = 0,
        Eight = 1
    }

    public class GridGraph
    {
        static readonly int[] dx = { 0, 1, 0, -1, 1, 1, -1, -1 };
        static readonly int[] dz = { -1, 0, 1, 0, -1, 1, 1, -1 };

        GridNode[] nodes = new GridNode[0];

        public int width { get; private set; }
        public int depth { get; private set; }
        public float nodeSize { get; private set; } = 1f;
        public Vector3 center;
        public NumNeighbours neighbours = NumNeighbours.Eight;

        // Lays out width x depth walkable nodes of the given size around center.
        public void SetDimensions(int width, int depth, float nodeSize)
        {
            this.width = Math.Max(1, width);
            this.depth = Math.Max(1, depth);
            this.nodeSize = nodeSize > 0f ? nodeSize : 1f;
            Scan();
        }

        // Rebuilds the nodes (all walkable) at the graph's current dimensions and center.
        public void Scan()
        {
            nodes = new GridNode[width * depth];
            for (var z = 0; z < depth; z++)
                for (var x = 0; x < width; x++)
                {
                    var index = z * width + x;
                    nodes[index] = new GridNode
                    {
                        NodeIndex = index,
                        XCoordinateInGrid = x,
                        ZCoordinateInGrid = z,
                        position = (Int3)NodePosition(x, z)
                    };
                }
        }

        Vector3 NodePosition(float x, float z)
            => center + new Vector3((x + 0.5f - width * 0.5f) * nodeSize, 0f, (z + 0.5f - depth * 0.5f) * nodeSize);

        public GridNode GetNode(int x, int z) => x < 0 || z < 0 || x >= width || z >= depth ? null : nodes[z * width + x];

        // The node whose cell holds the point (the nearest one for points off the grid); with walkableOnly,
        // the nearest walkable node within maxDistance nodes of it.
        public GridNode GetNearest(Vector3 point, bool walkableOnly, int maxDistance = 100)
        {
            if (nodes.Length == 0)
                return null;
            var local = point - NodePosition(0f, 0f);
            var cx = Mathf.Clamp(Mathf.RoundToInt(local.x / nodeSize), 0, width - 1);
            var cz = Mathf.Clamp(Mathf.RoundToInt(local.z / nodeSize), 0, depth - 1);
            var node = GetNode(cx, cz);
            if (!walkableOnly || node.Walkable)
                return node;
            for (var r = 1; r <= maxDistance; r++)
            {
                GridNode best = null;
                var bestDistance = float.MaxValue;
                for (var z = cz - r; z <= cz + r; z++)
                    for (var x = cx - r; x <= cx + r; x++)
                    {
                        if (Math.Max(Math.Abs(x - cx), Math.Abs(z - cz)) != r)
                            continue;
                        var candidate = GetNode(x, z);
                        if (candidate == null || !candidate.Walkable)
                            continue;
                        var distance = ((Vector3)candidate.position - point).sqrMagnitude;
                        if (distance < bestDistance)
                        {
                            best = candidate;
                            bestDistance = distance;
                        }
                    }
                if (best != null)
                    return best;
            }
            return null;
        }

        // A* from start to end over walkable nodes; null if end cannot be reached.
        internal List<GraphNode> FindPath(GridNode start, GridNode end)
        {
            var directions = neighbours == NumNeighbours.Eight ? 8 : 4;
            var g = new Dictionary<int, int> { [start.NodeIndex] = 0 };
            var parent = new Dictionary<int, int>();
            var closed = new HashSet<int>();
            var open = new PriorityQueue<GridNode, (int f, int h)>();
            open.Enqueue(start, (Heuristic(start, end), Heuristic(start, end)));
            while (open.TryDequeue(out var current, out _))
            {
                if (!closed.Add(current.NodeIndex))
                    continue;
                if (current == end)
                {
                    var path = new List<GraphNode>();
                    for (var index = end.NodeIndex; ; index = parent[index])
                    {
                        path.Add(nodes[index]);
                        if (index == start.NodeIndex)
                            break;
                    }
                    path.Reverse();
                    return path;
                }
                for (var d = 0; d < directions; d++)
                {
                    var next = GetNode(current.XCoordinateInGrid + dx[d], current.ZCoordinateInGrid + dz[d]);
                    if (next == null || !next.Walkable || closed.Contains(next.NodeIndex))
                        continue;
                    // A diagonal step may not cut the corner of an unwalkable node.
                    if (d >= 4 && (!IsWalkable(current.XCoordinateInGrid + dx[d], current.ZCoordinateInGrid)
                                   || !IsWalkable(current.XCoordinateInGrid, current.ZCoordinateInGrid + dz[d])))
                        continue;
                    var cost = g[current.NodeIndex] + (d < 4 ? 1000 : 1414) + (int)next.Penalty;
                    if (g.TryGetValue(next.NodeIndex, out var known) && known <= cost)
                        continue;
                    g[next.NodeIndex] = cost;
                    parent[next.NodeIndex] = current.NodeIndex;
                    var h = Heuristic(next, end);
                    open.Enqueue(next, (cost + h, h));
                }
            }
            return null;
        }

        bool IsWalkable(int x, int z) => GetNode(x, z)?.Walkable == true;

        int Heuristic(GridNode a, GridNode b)
        {
            var x = Math.Abs(a.XCoordinateInGrid - b.XCoordinateInGrid);
            var z = Math.Abs(a.ZCoordinateInGrid - b.ZCoordinateInGrid);
            return neighbours == NumNeighbours.Eight ? 1000 * Math.Max(x, z) + 414 * Math.Min(x, z) : 1000 * (x + z);
        }
    }

    public class AstarData
    {
        public GridGraph gridGraph;
    }

    public enum PathCompleteState
    {
        NotCalculated = 0,
        Error = 1,
        Complete = 2
    }

    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        public List<GraphNode> path = new List<GraphNode>();
        public List<Vector3> vectorPath = new List<Vector3>();
        public string errorLog = "";

        public PathCompleteState CompleteState { get; internal set; }
        public bool error => CompleteState == PathCompleteState.Error;

        internal void Fail(string message)
        {
            path.Clear();
            vectorPath.Clear();
            errorLog = message;
            CompleteState = PathCompleteState.Error;
        }
    }

    public class Seeker : MonoBehaviour
    {
        Path current;

        // Computes the path at once; the callback gets it on the main thread at the next pump of the frame loop,
        // as A* hands paths back. A path asked for before the previous one came back replaces it.
        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            var p = new Path();
            current = p;
            var graph = AstarPath.EnsureActive().data.gridGraph;
            var startNode = graph?.GetNearest(start, true);
            var endNode = graph?.GetNearest(end, true);
            if (graph == null)
                p.Fail("No grid graph");
            else if (startNode == null)
                p.Fail("Couldn't find a node close to the start point");
            else if (endNode == null)
                p.Fail("Couldn't find a node close to the end point");
            else
            {
                var nodes = graph.FindPath(startNode, endNode);
                if (nodes == null)
                    p.Fail("Searched all reachable nodes, but could not find target. This can happen if you have nodes with a different tag blocking the way to the goal.");
                else
                {
                    p.path.AddRange(nodes);
                    foreach (var node in nodes)
                        p.vectorPath.Add((Vector3)node.position);
                    p.CompleteState = PathCompleteState.Complete;
                }
            }
            FrameLoop.Post(() =>
            {
                if (current != p || !this)
                    return;
                if (p.error)
                    Debug.LogWarning("Path Failed : " + p.errorLog);
                callback?.Invoke(p);
            });
            return p;
        }
    }
}

// The scene's pathfinding object (in A*, global namespace): it holds the graph. One is made with the default graph
// when a Seeker needs it and the scene has none.
public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    public Pathfinding.AstarData data = new Pathfinding.AstarData();

    void Awake()
    {
        if (active == null)
            active = this;
        EnsureGraph();
    }

    void OnDestroy()
    {
        if (active == this)
            active = null;
    }

    void EnsureGraph()
    {
        if (data.gridGraph != null)
            return;
        var graph = new Pathfinding.GridGraph { center = new Vector3(127.5f, 0f, 127.5f), neighbours = Pathfinding.NumNeighbours.Four };
        graph.SetDimensions(256, 256, 1f);
        data.gridGraph = graph;
    }

    internal static AstarPath EnsureActive()
    {
        if (active == null)
            active = new GameObject("A*").AddComponent<AstarPath>();
        active.EnsureGraph();
        return active;
    }
}
