/*
 * Keeps one WorldCity object per map field for every city in the world state. Cities spawn once
 * the map is ready. They are all destroyed when a cycle ending starts and respawned when it ends,
 * and single cities are added as new-city signals arrive.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Rendania.WorldMap.Controllers
{
    public class WorldCitiesController : WorldMB
    {
        /// <summary>
        /// Keyed by field position; SpawnCity ignores positions that are already present, so
        /// repeated spawns never duplicate a city.
        /// </summary>
        private Dictionary<Vector3Int, WorldCity> cities = new();

        private void Start()
        {
            CallWhenMapReady(SpawnCities);
            PrepareForEvents();
        }

        private void PrepareForEvents()
        {
            WorldBlackboardService.CycleEndingStarted.Subscribe(_ => ClearCities()).AddTo(this);
            WorldBlackboardService.CycleEndingEnded.Subscribe(_ => SpawnCities()).AddTo(this);
            WorldBlackboardService.OnNewCity.Subscribe(SpawnCity).AddTo(this);
        }

        private void SpawnCities()
        {
            foreach (var state in MB.WorldStateService.Cities.Values)
            {
                SpawnCity(state);
            }
        }

        private void SpawnCity(WorldCityState state)
        {
            if (cities.ContainsKey(state.field))
            {
                return;
            }

            var field = WorldMB.WorldMapService.GetField(state.field);
            field.Show(true, 0.01f);

            var city = Instantiate(GetPrefab(state.faction), field.transform);
            city.SetUp(field);

            cities.Add(state.field, city);
        }

        private WorldCity GetPrefab(string faction)
        {
            // A city with no faction uses the world config's default prefab.
            if (!faction.IsNotNone())
            {
                return MB.Settings.worldConfig.cityDefaultPrefab;
            }

            return MB.Settings.GetFaction(faction).cityPrefab;
        }

        private void ClearCities()
        {
            foreach (var city in cities)
            {
                city.Value.Destroy();
            }
            // Emptying the map lets the next SpawnCities call rebuild every city.
            cities.Clear();
        }
    }
}
