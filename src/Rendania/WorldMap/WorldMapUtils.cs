/*
 * Converts between cubic, axial and world coordinates for a flat-top hex grid, and measures hex
 * distances. Cubic coordinates keep x + y + z = 0. Axial coordinates keep x and z, and world
 * positions scale by HexSize. WorldToCubic inverts AxialToWorld and rounds the result to the
 * nearest whole hex.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using Rendania.Model.Configs;

namespace Rendania.WorldMap
{
  public static class WorldMapUtils
  {
    public const float HexSize = 0.62f;
    /// <summary>
    /// Equals HexSize × √3 / 2 = 0.62 × 0.8660254 ≈ 0.53693575, the distance from a hex's centre to
    /// an edge.
    /// </summary>
    public const float HexInnerSize = 0.53693575f;
    public static Vector2Int CubicToAxial(this Vector3Int cubic)
    {
      // The cubic y value is dropped, because it always equals -x - z.
      var x = cubic.x;
      var y = cubic.z;

      return new Vector2Int(x, y);
    }

    public static Vector2 CubicToAxial(this Vector3 cubic)
    {
      var x = cubic.x;
      var y = cubic.z;

      return new Vector2(x, y);
    }

    public static Vector3Int AxialToCubic(this Vector2Int axial)
    {
      int x = axial.x;
      int z = axial.y;
      int y = -x - z;

      return new Vector3Int(x, y, z);
    }
    public static Vector3 AxialToCubic(this Vector2 axial)
    {
      float x = axial.x;
      float z = axial.y;
      float y = -x - z;

      return new Vector3(x, y, z);
    }

    public static Vector3 CubicToWorld(this Vector3Int cubic)
    {
      return CubicToAxial(cubic).AxialToWorld();
    }

    public static Vector2 AxialToWorld(this Vector2Int axial)
    {
      // For axial (1, 0), this gives x = 0.62 × 1.5 = 0.93 and y = 0.62 × 0.866 ≈ 0.537.
      var x = HexSize * (3f / 2f * axial.x);
      var y = HexSize * (Mathf.Sqrt(3f) / 2f * axial.x + Mathf.Sqrt(3f) * axial.y);

      return new Vector2(x, y);
    }

    public static Vector3Int WorldToCubic(this Vector2 world)
    {
      var q = 2f / 3f * world.x / HexSize;
      var r = (-1f / 3f * world.x + Sqrt(3f) / 3f * world.y) / HexSize;

      return AxialRound(new Vector2(q, r));
    }

    public static int CubicDistanceTo(this Vector3Int from, Vector3Int to)
    {
      // The distance is the largest coordinate difference. From (0, 0, 0) to (2, -1, -1), it is 2.
      return Mathf.Max(Abs(from.x - to.x), Mathf.Max(Abs(from.y - to.y), Abs(from.z - to.z)));
    }

    public static int CubicDistanceToCenter(this Vector3Int from)
    {
      return from.CubicDistanceTo(Vector3Int.zero);
    }

    static Vector3Int CubicRound(Vector3 cube)
    {
      var rx = RoundToInt(cube.x);
      var ry = RoundToInt(cube.y);
      var rz = RoundToInt(cube.z);

      var absX = Abs(rx - cube.x);
      var absY = Abs(ry - cube.y);
      var absZ = Abs(rz - cube.z);

      // The coordinate with the largest rounding error is rebuilt from the other two, which
      // restores x + y + z = 0. For example, (0.4, 0.3, -0.7) rounds to (0, 0, -1); x has the
      // largest error (0.4), so it becomes 1, giving (1, 0, -1).
      if (absX > absY && absX > absZ)
        rx = -ry - rz;
      else if (absY > absZ)
        ry = -rx - rz;
      else
        rz = -rx - ry;

      return new Vector3Int(rx, ry, rz);
    }

    static Vector3Int AxialRound(Vector2 hex)
    {
      return CubicRound(hex.AxialToCubic());
    }

    static float Abs(float f) => Mathf.Abs(f);
    static int Abs(int i) => Mathf.Abs(i);
    static int RoundToInt(float f) => Mathf.RoundToInt(f);
    static float Sqrt(float f) => Mathf.Sqrt(f);
  }
}
