/*
 * Console commands for the world map: adding meta currencies, forcing the end of the current
 * cycle, re-rolling embark conditions, and placing a world event or a town on the field at three
 * integer coordinates. Each change to a field is followed by a blackboard notification.
 */
using Rendania.Buildings.UI;
using Rendania.Model;
using Rendania.Services;
using Rendania.WorldMap;
using QFSW.QC;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
    public class WorldMapRuntimeTools : Services.Serviceable
    {
        [Command("world.add-resources", "Adds the given amount of the meta currency with the given name.")]
        public static void AddResources(string name, int amount)
        {
            // The name must be a meta currency listed in the settings before any amount is added.
            Assert.IsTrue(Settings.ContainsMetaCurrency(name), $"{name} meta currency does not exist in settings!");

            MetaEconomyService.Add(new MetaCurrency(name, amount));
        }

        [Command("world.add-all-resources", "Adds 777 of every meta currency.")]
        public static void AddAllResources()
        {
            // Every currency listed in the settings receives 777.
            foreach (var currency in Settings.metaCurrencies)
            {
                MetaEconomyService.Add(new MetaCurrency(currency.Name, 777));
            }
        }

        [Command("world.finish", "Forces the end of the current cycle.")]
        public static void Finish()
        {
            WorldCalendarService.ForceCycleEnd();
        }

        [Command("world.randomize-embark", "Randomizes the embark conditions.")]
        public static void RandomizeEmbark() => MetaStateService.RandomizeGameConditions();

        [Command("world.spawn-chest", "Puts the first world event on the world map field at the given coordinates.")]
        public static void SpawnChest(int x, int y, int z)
        {
            // Uses the first world event in the settings; LINQ First throws if that list is empty.
            WorldStateService.GetField(new Vector3Int(x, y, z)).worldEvent =
                Settings.worldEvents.First().Name;
            WorldBlackboardService.FactionsMovesCompleted.OnNext();
        }

        [Command("world.spawn-town", "Makes the world map field at the given coordinates a town of the given faction, or of none.")]
        public static void SpawnTown(int x, int y, int z, string faction = null)
        {
            // This field comes from WorldMapService, while SpawnChest edits the field in
            // WorldStateService; when faction.IsNone() holds the town gets no faction, otherwise
            // the name is looked up in the settings.
            WorldMapService.GetField(new Vector3Int(x, y, z)).SetAsCity(10, 10,
                                                                        faction.IsNone()
                                                                            ? null
                                                                            : Settings.GetFaction(faction));
            WorldBlackboardService.MapDebugRefreshRequested.OnNext();
        }
    }
}
