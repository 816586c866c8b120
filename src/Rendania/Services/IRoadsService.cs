/*
 * Keeps a road grid sized by SetNewGrid, places and removes Road objects, answers per-field
 * lookups and gives a speed for an Actor.
 */
using Rendania.Buildings;
using Rendania.Characters;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Services
{
    public interface IRoadsService : IGameService
    {
        float GetSpeedFor(Actor actor);
        void SetNewGrid(int width, int height);
        void PlaceRoad(Road road);
        void RemoveRoad(Road road);
        /// <summary>
        /// Fields are addressed either as x and y ints or as a Vector2Int.
        /// </summary>
        bool HasRoad(int x, int y);
        bool HasSameRoad(int x, int y, Road road);
        bool HasRoad(Vector2Int field);
        Road GetRoad(Vector2Int field);
    }
}
