/*
 * Plays the building-upgraded visual effect, using the biome's prefabs and duration, on a hearth
 * each time it levels up as a hub; ShouldShowFor returns true, so this class filters out no
 * building.
 */
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.WorldMap;
using UniRx;

namespace Rendania.Controller.Buildings
{
    public class HubsEffectsManager : BaseBuildingsEffectsController
    {
        protected override IEnumerable<BuildingSizeAsset> EffectsPrefabs =>
            GameMB.BiomeService.Graphics.buildingUpgradedEffects;

        protected override float Lenght => GameMB.BiomeService.Graphics.buildingUpgradedEffectsLenght;


        protected override void PrepareForEvents()
        {
            GameMB.GameBlackboardService.OnHubLeveledUp
                .Subscribe(TryShowingEffect)
                .AddTo(this);
        }

        protected override bool ShouldShowFor(Building building) =>
            true;
    }
}
