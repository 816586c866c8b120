/*
 * Stores a footprint's field types as a flat width×height array in row-major order for rotation 0.
 * Lookups for any of the four quarter turns convert rotated coordinates into that stored index.
 */
using Rendania.Model;
using System;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Buildings
{
    [Serializable]
    public class FootprintMap
    {
        public int width;
        public int height;
        public FieldType[] fields;

        public FieldType Get(Vector2Int pos, int rotation) => Get(pos.x, pos.y, rotation);

        /// <summary>
        /// Callers must keep x and y within the rotated width and height; the assertion only runs
        /// when DebugModes.Assertions is on.
        /// </summary>
        public FieldType Get(int x, int y, int rotation)
        {
            if (DebugModes.Assertions)
            {
                Assert.IsTrue(fields.HasIndex(GetIndexFor(x, y, rotation)),
                    $"Can't find index for [{x},{y}] and rotation {rotation}");
            }

            return fields[GetIndexFor(x, y, rotation)];
        }

        public Vector2Int TransformField(int x, int y, int rotation)
            => GetFieldFor(GetIndexFor(x, y, rotation), rotation);

        /// <summary>
        /// Example for width 3, height 2 at rotation 1: the rotated frame is 2 wide and 3 high, and
        /// (0,0) gives (2-1-0)*3+0 = 3, the stored field (0,1).
        /// </summary>
        private int GetIndexFor(int x, int y, int r)
        {
            if (r % 4 == 0)
            {
                return GetWidth(r) * y + x;
            }
            if (r % 4 == 1)
            {
                return (GetWidth(r) - 1 - x) * GetHeight(r) + y;
            }
            if (r % 4 == 2)
            {
                return (GetHeight(r) - 1 - y) * GetWidth(r) + (GetWidth(r) - 1 - x);
            }

            return x * GetHeight(r) + (GetHeight(r) - 1 - y);
        }

        /// <summary>
        /// Decodes an index into rotated coordinates, reversing each case of GetIndexFor.
        /// </summary>
        private Vector2Int GetFieldFor(int index, int r)
        {
            if (r % 4 == 0)
            {
                return new Vector2Int(
                    index % GetWidth(r),
                    index / GetWidth(r) % GetHeight(r)
                );
            }
            if (r % 4 == 1)
            {
                return new Vector2Int(
                    GetWidth(r) - index / GetHeight(r) - 1,
                    index % GetHeight(r)
                );
            }
            if (r % 4 == 2)
            {
                return new Vector2Int(
                    GetWidth(r) - index % GetWidth(r) - 1,
                    GetHeight(r) - 1 - index / GetWidth(r)
                    );
            }

            return new Vector2Int(
                index / GetHeight(r),
                GetHeight(r) - 1 - index % GetHeight(r)
            );
        }

        /// <summary>
        /// Odd rotations swap the axes, so width and height trade places.
        /// </summary>
        private int GetWidth(int rotation) => rotation % 2 != 0 ? height : width;

        private int GetHeight(int rotation) => rotation % 2 != 0 ? width : height;
    }
}
