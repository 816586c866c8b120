/*
 * Indexes ore by grid field for registration, removal and lookup, and raises mine highlight and
 * unhighlight requests through Subjects.
 */
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Model.State;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public interface IOreService : IGameService
    {
        Subject<Mine> OnHighlightRequested { get; }
        Subject<Mine> OnUnhiglightRequested { get; }

        /// <summary>
        /// Keyed by Vector2Int, so a field maps to at most one Ore. GetOreUnder returns an array
        /// for a whole map object.
        /// </summary>
        Dictionary<Vector2Int, Ore> Ore { get; }
        Dictionary<string, List<MineModel>> MinesMatrix { get; }

        void Register(Ore ore);
        void Unregister(Ore ore);
        bool HasOre(Vector2Int field);
        bool HasAvailableOre(Vector2Int field);
        Ore GetOre(Vector2Int field);
        Ore[] GetOreUnder(IMapObject mapObject);
    }
}
