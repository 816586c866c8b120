/*
 * Queries that each pick one building: a free house for a race, a farmfield of a farm in a given
 * state, the nearest building, active hearth, storage or hydrant to a position, a hearth needing
 * fuel, a construction target, plus total housing.
 */
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Services
{
    public interface IBuildingsFinderService : IGameService
    {
        House FindBestFreeHouse(RaceModel race);
        Farmfield FindUnseededFarmfield(Villager villager, Farm farm);
        Farmfield FindPlantedFarmfield(Villager villager, Farm farm);
        Farmfield FindUnplowedFarmfield(Villager villager, Farm farm);
        Building FindNearestBuilding(Vector3 position);
        Hearth FindNearestActiveHearth(Vector3 position);
        Storage FindNearestStorage(Vector3 position);
        Hearth FindBuildingInNeedOfFuel();
        Building FindBuildingForConstruction();
        Building FindNearestHydrant(Vector3 position);
        int SumHousingPlaces();
    }
}
