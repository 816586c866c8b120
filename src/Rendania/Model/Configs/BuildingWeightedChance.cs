/*
 * Pairs a building with a weight, 0 to 100 and 100 by default, exposed through IWeightable for
 * weighted picks.
 */
using System;
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [Serializable]
    public class BuildingWeightedChance : IWeightable<BuildingModel>
    {
        public BuildingModel building;

        [Range(0, 100)]
        [SerializeField] int weight = 100;

        public int Weight => weight;
        public BuildingModel Value => building;
    }
}
