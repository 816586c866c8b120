using System.Linq;
using Rendania.Model;
using Rendania.Services;
using UnityEngine;

namespace Rendania.MapObjects
{
    // Puts the map objects of the saved states on the map (when the map is restored, or a glade is revealed)
    // and registers them; their models are those of the biome's generation containers.
    public static class MapObjectsSpawner
    {
        public static void Spawn(NaturalResourceState state)
        {
            // First throws when no model has the saved name, so a renamed or dropped model stops
            // old states from loading.
            var model = Serviceable.Biome.mapResources.resourcesRules.Select(r => r.resource).First(m => m.Name == state.model);
            var resource = Object.Instantiate(model.prefab);
            // Set up before registering, so the service gets a resource already on its saved
            // field.
            resource.SetUp(model, state);
            Serviceable.ResourcesService.RegisterResource(resource);
        }

        public static void Spawn(ResourceDepositState state)
        {
            // Deposits are searched across all levels of the biome's glade deposits; with a name
            // listed twice, the first wins.
            var model = Serviceable.Biome.gladesDeposits.levels.SelectMany(l => l.chances).Select(c => c.deposit).First(m => m.Name == state.model);
            var deposit = Object.Instantiate(model.prefab);
            deposit.SetUp(model, state);
            Serviceable.DepositsService.Register(deposit);
        }

        public static void Spawn(SpringState state)
        {
            // Springs share the biome's one prefab; what differs is kept in the state.
            var spring = Object.Instantiate(Serviceable.Biome.gladesSprings.prefab);
            spring.SetUp(state);
            Serviceable.SpringsService.Register(spring);
        }

        public static void Spawn(OreState state)
        {
            // Same lookup as deposits, over the biome's ore levels.
            var model = Serviceable.Biome.oreDeposits.levels.SelectMany(l => l.chances).Select(c => c.ore).First(m => m.Name == state.model);
            var ore = Object.Instantiate(model.prefab);
            ore.SetUp(model, state);
            Serviceable.GameServices.OreService.Register(ore);
        }
    }
}
