/*
 * Asset holding a set of buildings, each with its own pick weight.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Blueprints Set")]
    public class BuildingsWeightedContainer : SO
    {
        public BuildingWeightedChance[] buildings;
    }
}
