/*
 * Declares the building-placement contract: grid occupancy checks and changes, bounds and glade
 * tests, and construction cost lookup. It also covers cycling through buildings by name and the
 * permission checks for showing, constructing, moving and rotating buildings.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Services
{
    public interface IConstructionService : IGameService
    {
        Lockable MovingBetweenLock { get; }

        void PlaceOnGrid(Building building);
        void RemoveFromGrid(Building building);
        bool CanPlaceOnGrid(Building building);
        bool IsFieldAvailable(Building building, int x, int y);
        bool IsGridEmpty(int x, int y);
        bool IsNotOnGlade(Vector2Int isoPos, Vector2Int size);
        bool InBounds(IMapObject mapObject, Vector2Int newPos);
        /// <summary>
        /// Model.Good resolves to Rendania.Model.Good through the enclosing Rendania namespace,
        /// because Rendania.Model is not imported in this file.
        /// </summary>
        Model.Good[] GetConstructionCostFor(BuildingModel building);

        int GetShowIndex(Building building);
        void ShowNext(string name);
        void ShowNext(string name, int lastId);
        void ShowPrev(string name);
        void ShowPrev(string name, int lastId);

        bool CanShow(BuildingModel model);
        bool CanMoveBetween(BuildingModel model);
        bool ShouldShowInShop(BuildingModel model);
        /// <summary>
        /// One CanBeMoved overload judges a BuildingModel, which needs no placed instance, and the
        /// other judges a placed Building.
        /// </summary>
        bool CanBeMoved(BuildingModel model);
        bool CanBeMoved(Building building);
        bool CanBeRotatedInPlace(Building building);
        bool CanAffordMove(Building building);
        bool HasMovingCost(Building building);

        bool CanConstruct(BuildingModel model);
    }
}
