using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Services
{
    // Answers where villagers and carts should go: the nearest finished building of a kind, a house with room,
    // a farm's field to work on, a construction a builder can help with.
    public class BuildingsFinderService : GameService, IBuildingsFinderService
    {
        /// <summary>
        /// Prefers houses that take the fewest races, which leaves houses open to more races for
        /// the others. Among those, houses in hearth range come first, since true sorts after false
        /// and the order is descending. Returns null when no finished house has room.
        /// </summary>
        public House FindBestFreeHouse(RaceModel race)
        {
            return Finished(BuildingsService.Houses.Values)
                .Where(h => h.CanHouse(race) && !h.IsFull())
                .OrderBy(h => h.model.housingRaces.Length)
                .ThenByDescending(h => h.state.inHearthRange)
                .FirstOrDefault();
        }

        public Farmfield FindUnseededFarmfield(Villager villager, Farm farm) =>
            FindFarmfield(villager, farm, f => f.state.plowed && !f.IsSown());

        public Farmfield FindPlantedFarmfield(Villager villager, Farm farm) =>
            FindFarmfield(villager, farm, f => f.IsGrown());

        public Farmfield FindUnplowedFarmfield(Villager villager, Farm farm) =>
            FindFarmfield(villager, farm, f => !f.state.plowed && !f.IsSown());

        /// <summary>
        /// Skips fields that are already taken or outside the farm's range. Of the rest, returns
        /// the nearest finished field to the villager, or null if there is none.
        /// </summary>
        Farmfield FindFarmfield(Villager villager, Farm farm, Func<Farmfield, bool> predicate) =>
            FindNearest(BuildingsService.Farmfields.Values.Where(f => !f.IsTaken && farm.IsInRange(f) && predicate(f)), villager.Position);

        public Building FindNearestBuilding(Vector3 position) => FindNearest(BuildingsService.Buildings.Values, position);

        public Hearth FindNearestActiveHearth(Vector3 position) =>
            FindNearest(BuildingsService.Hearths.Values.Where(h => !h.IsRemoved.Value), position);

        public Storage FindNearestStorage(Vector3 position) => FindNearest(BuildingsService.Storages.Values, position);

        public Building FindNearestHydrant(Vector3 position) => FindNearest(BuildingsService.Hydrants.Values, position);

        // the hearth with the least fire left that can take fuel from the main storage
        public Hearth FindBuildingInNeedOfFuel()
        {
            return Finished(BuildingsService.Hearths.Values)
                .Where(CanTakeFuel)
                .OrderBy(h => h.state.burningTimeLeft)
                .FirstOrDefault();
        }

        /// <summary>
        /// A hearth for which no fuel is found is never chosen, however little fire it has left.
        /// </summary>
        static bool CanTakeFuel(Hearth hearth)
        {
            var fuel = hearth.FindFuel();
            return !fuel.IsNone() && hearth.NeedsFuel(fuel);
        }

        // the construction of the highest priority (the oldest first) that lacks goods the storage has,
        // or that has all its goods and waits to be built
        public Building FindBuildingForConstruction()
        {
            // Returns null when no construction matches.
            return BuildingsService.Constructions.Values
                .OrderByDescending(b => b.BuildingState.constructionPriority)
                .ThenBy(b => b.BuildingState.placedTime)
                .FirstOrDefault(b => b.AllGoodsDelivered() ? !b.BuildingState.finished : LacksGoodsInStorage(b));
        }

        /// <summary>
        /// True when at least one good still has unreserved space on the construction and the
        /// storage holds some of it.
        /// </summary>
        bool LacksGoodsInStorage(Building construction) =>
            ConstructionService.GetConstructionCostFor(construction.BuildingModel)
                .Any(g => construction.BuildingState.deliveredGoods.GetUnreservedSpaceLeft(g.name) > 0 && StorageService.GetAmount(g.name) > 0);

        public int SumHousingPlaces() => Finished(BuildingsService.Houses.Values).Sum(h => h.GetHousingPlaces());

        static IEnumerable<T> Finished<T>(IEnumerable<T> buildings) where T : Building => buildings.Where(b => b.BuildingState.finished);

        /// <summary>
        /// Squared distance gives the same order as distance without a square root. Only finished
        /// buildings are considered; returns null for none.
        /// </summary>
        static T FindNearest<T>(IEnumerable<T> buildings, Vector3 position) where T : Building =>
            Finished(buildings).OrderBy(b => (b.Center - position).sqrMagnitude).FirstOrDefault();
    }
}
