using UnityEngine;

namespace Rendania
{
    /// The settlement map: field (x, y) covers the world square from (x, 0, y) to (x + 1, 0, y + 1).
    public static class VectorExtensions
    {
        /// The field that the world point lies on.
        public static Vector2Int ToGrid(this Vector3 position)
            => new Vector2Int(Mathf.FloorToInt(position.x), Mathf.FloorToInt(position.z));

        /// The world position (corner) of the field.
        public static Vector3 ToWorld(this Vector2Int field) => new Vector3(field.x, 0f, field.y);

        /// The world position (corner) of the field that the world point lies on.
        public static Vector3 RoundToGrid(this Vector3 position) => position.ToGrid().ToWorld();

        /// A random number from x to y, both included.
        public static int Random(this Vector2Int range) => UnityEngine.Random.Range(range.x, range.y + 1);

        /// A random number from x to y, both included.
        public static int Random(this Vector2Int range, System.Random rng) => rng.Next(range.x, range.y + 1);

        /// A random number from x to y.
        public static float Random(this Vector2 range) => UnityEngine.Random.Range(range.x, range.y);

        /// A random number from x to y.
        public static float Random(this Vector2 range, System.Random rng) => range.x + (float)rng.NextDouble() * (range.y - range.x);
    }
}
