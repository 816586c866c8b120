using Rendania.Buildings.UI;
using Rendania.Model;
using Rendania.Services;
using Rendania.WorldMap;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
    public class WorldMapRuntimeTools : Services.Serviceable
    {
        public static void AddResources(string name, int amount)
        {
            Assert.IsTrue(Settings.ContainsMetaCurrency(name), $"{name} meta currency does not exist in settings!");

            MetaEconomyService.Add(new MetaCurrency(name, amount));
        }

        public static void AddAllResources()
        {
            foreach (var currency in Settings.metaCurrencies)
            {
                MetaEconomyService.Add(new MetaCurrency(currency.Name, 777));
            }
        }

        public static void Finish()
        {
            WorldCalendarService.ForceCycleEnd();
        }

        public static void RandomizeEmbark() => MetaStateService.RandomizeGameConditions();

        public static void SpawnChest(int x, int y, int z)
        {
            WorldStateService.GetField(new Vector3Int(x, y, z)).worldEvent =
                Settings.worldEvents.First().Name;
            WorldBlackboardService.FactionsMovesCompleted.OnNext();
        }

        public static void SpawnTown(int x, int y, int z, string faction = null)
        {
            WorldMapService.GetField(new Vector3Int(x, y, z)).SetAsCity(10, 10,
                                                                        faction.IsNone()
                                                                            ? null
                                                                            : Settings.GetFaction(faction));
            WorldBlackboardService.MapDebugRefreshRequested.OnNext();
        }
    }
}
