// Stand-in for Unity's Mesh and MeshFilter: the geometry is kept (vertices, triangles, normals); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        readonly List<Vector3> vertexList = new List<Vector3>();
        readonly List<int> triangleList = new List<int>();

        public Vector3[] normals { get; private set; } = new Vector3[0];

        public void SetVertices(List<Vector3> inVertices)
        {
            vertexList.Clear();
            vertexList.AddRange(inVertices);
        }

        /// <summary>
        /// The submesh argument is ignored, so the whole triangle list is replaced, whereas Unity
        /// sets only that submesh's triangles.
        /// </summary>
        public void SetTriangles(List<int> inTriangles, int submesh)
        {
            triangleList.Clear();
            triangleList.AddRange(inTriangles);
        }

        public void RecalculateNormals()
        {
            var result = new Vector3[vertexList.Count];
            for (var i = 0; i + 2 < triangleList.Count; i += 3)
            {
                int a = triangleList[i], b = triangleList[i + 1], c = triangleList[i + 2];
                var normal = Vector3.Cross(vertexList[b] - vertexList[a], vertexList[c] - vertexList[a]);
                result[a] += normal;
                result[b] += normal;
                result[c] += normal;
            }
            for (var i = 0; i < result.Length; i++)
                result[i] = result[i].normalized;
            normals = result;
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }
}
