/*
 * Keeps a grid of finished roads, sized by SetNewGrid, which has to run before any other call.
 * Actors get a speed from the road under their field.
 */
using Rendania.Buildings;
using Rendania.Characters;
using Rendania.Controller.Generator;
using UnityEngine;

namespace Rendania.Services
{
    // The finished roads on the map's fields; actors walk at the speed of the road under them.
    public class RoadsService : GameService, IRoadsService
    {
        Map<Road> roads;

        public float GetSpeedFor(Actor actor)
        {
            var road = GetRoad(actor.Position.ToGrid());
            // Off a road the modifier passed is 1; the effects service turns the on-road flag and
            // the modifier into the speed.
            return EffectsService.GetActorSpeed(actor, road != null, road != null ? road.model.modificator : 1f);
        }

        public void SetNewGrid(int width, int height) => roads = new Map<Road>(width, height);

        public void PlaceRoad(Road road) => roads.Set(road.Field.x, road.Field.y, road);

        public void RemoveRoad(Road road)
        {
            // Clears the field only while this road still holds it, so removing a road that was
            // replaced leaves the newer one in place.
            if (GetRoad(road.Field) == road)
            {
                roads.Set(road.Field.x, road.Field.y, null);
            }
        }

        /// <summary>
        /// Coordinates outside the grid count as having no road, so they never reach Map.Get.
        /// </summary>
        public bool HasRoad(int x, int y) => roads.InBounds(x, y) && roads.Get(x, y) != null;

        public bool HasSameRoad(int x, int y, Road road) => HasRoad(x, y) && roads.Get(x, y).model == road.model;

        public bool HasRoad(Vector2Int field) => HasRoad(field.x, field.y);

        public Road GetRoad(Vector2Int field) => HasRoad(field) ? roads.Get(field) : null;
    }
}
