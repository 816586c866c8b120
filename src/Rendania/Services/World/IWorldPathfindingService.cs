/*
 * Per-faction route queries between world fields: range checks, whether a path exists, and the
 * path as a list of fields.
 */
using System.Collections.Generic;
using UnityEngine;
using Rendania.WorldMap;

namespace Rendania.Services.World
{
    public interface IWorldPathfindingService : IService
    {
        bool InRange(WorldField from, WorldField to, string faction, int range);
        bool PathExist(WorldField from, WorldField to, string faction);
        List<WorldField> GetPath(Vector3Int from, Vector3Int to, string faction);
        List<WorldField> GetPath(WorldField from, WorldField to, string faction);
    }
}
