/*
 * Samples Unity's 2D Perlin noise on an integer grid. Each axis is scaled and shifted by a random
 * offset. The file also holds the scale and threshold fields that noise-based placement rules
 * share.
 */
using UnityEngine;

namespace Rendania.Controllers.Generator
{
    public static class Perlin
    {
        public static float GetPerlin(int x, int y, Vector2 offsets, float horizontalDistribution, float verticalDistribution)
        {
            // For example, grid cell (5, 2) with distributions 0.2 and 0.3 and offsets (100.5,
            // 40.5) samples the noise at (101.5, 41.1).
            return Mathf.PerlinNoise(x * horizontalDistribution + offsets.x, y * verticalDistribution + offsets.y);
        }

        public static Vector2 GenerateOffsets()
        {
            // Each random value is rounded to a whole number and then given a .5 fraction, so an
            // offset looks like 1234.5.
            return new Vector2(Mathf.Round(UnityEngine.Random.Range(10f, 300000f)) + 0.5f,
                               Mathf.Round(UnityEngine.Random.Range(10f, 300000f)) + 0.5f);
        }
    }

    /// <summary>
    /// A way to draw a specific type of value on top on noise map
    /// </summary>
    public abstract class PerlinRule<T>
    {
        [Range(0f, 1f)] public float horizontalDistribution = 0.2f;
        [Range(0f, 1f)] public float verticalDistribution = 0.3f;
        [Range(0f, 1f)] public float generationTreshold = .79f;

        public abstract T Value { get; }
    }
}
