/*
 * Builds one mesh from a list of grid fields: four corners and two triangles per field, all at the
 * set height, then gives it to the mesh filter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.View.Utils
{
    /// <summary>
    /// Builds a flat mesh that covers the given fields of the map grid, one square per field.
    /// </summary>
    public class MeshGridShapeGenerator : MB
    {
        [SerializeField] private MeshFilter meshFilter;
        [SerializeField] private float height;

        public void Create(List<Vector2Int> fields)
        {
            var vertices = new List<Vector3>();
            var triangles = new List<int>();

            foreach (var field in fields)
            {
                // Each field's indices start after the vertices already added.
                var start = vertices.Count;
                // Field (3, 5) gives corners (3, 5), (3, 6), (4, 6) and (4, 5) in x and z.
                var corner = new Vector3(field.x, height, field.y);
                vertices.Add(corner);
                vertices.Add(corner + new Vector3(0, 0, 1));
                vertices.Add(corner + new Vector3(1, 0, 1));
                vertices.Add(corner + new Vector3(1, 0, 0));
                // Triangles 0-1-2 and 0-2-3 run clockwise seen from above, so the square faces up.
                triangles.AddRange(new[] { start, start + 1, start + 2, start, start + 2, start + 3 });
            }

            // A new mesh is made on every call and replaces the shared one.
            var mesh = new Mesh { name = name };
            mesh.SetVertices(vertices);
            mesh.SetTriangles(triangles, 0);
            mesh.RecalculateNormals();
            meshFilter.sharedMesh = mesh;
        }
    }
}
