/*
 * Spawns a short-lived effect over buildings: subclasses choose the events (hooked in
 * PrepareForEvents once the game is ready), which buildings qualify and a prefab per building
 * size; the effect sits at the building's center under this object and is destroyed after Lenght
 * seconds.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Controller
{
    public abstract class BaseBuildingsEffectsController : GameMB
    {
        protected abstract IEnumerable<BuildingSizeAsset> EffectsPrefabs { get; }

        protected abstract float Lenght { get; }

        private void Start()
        {
            CallWhenGameReady(PrepareForEvents);
        }

        protected abstract void PrepareForEvents();

        protected abstract bool ShouldShowFor(Building building);

        protected void TryShowingEffect(Building building)
        {
            if (!ShouldShowFor(building))
                return;

            // No prefab for that size: nothing is shown.
            var asset = EffectsPrefabs.FirstOrDefault(a => a.size == building.Size);
            if (asset == null)
                return;

            var effect = Instantiate(asset.prefab, building.Center, Quaternion.identity, transform);
            Destroy(effect.gameObject, Lenght);
        }
    }
}
