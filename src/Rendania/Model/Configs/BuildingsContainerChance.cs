/*
 * Serializable pairing of a buildings container with a weight and an integer range, exposed
 * through IWeightable.
 */
using System;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [Serializable]
    public class BuildingsContainerChance : IWeightable<BuildingsContainer>
    {
        [Range(-5, 15)]
        public Vector2Int         range;
        public BuildingsContainer set;

        [Range(0, 100)]
        [SerializeField] int weight = 100;

        public int Weight => weight;
        public BuildingsContainer Value => set;
    }
}
