/*
 * Holds newcomer tuning values and a weighted race list; RaceChance exposes its weight and race
 * through the IWeightable Weight and Value members.
 */
using System;
using UnityEngine;

namespace Rendania.Model.Configs {
    [CreateAssetMenu(menuName = "Rendania/Configs/Newcomers")]
    public class NewcomersConfig : SO {
        public float newComersInterval = 20;

        public float newComersMinPerc = .1f;
        public float newComersMaxPerc = .15f;
        public int minNewcomers = 3;
        public int maxNewcomers = 8;
        public Vector2Int goodsAmount;
        public RaceChance[] races;
        public GoodRef[] goodsPerVillagers;
    }

    [Serializable]
    public class RaceChance : IWeightable<RaceModel> {
        /// <summary>
        /// Range only clamps the value in the inspector slider; it adds no check at runtime.
        /// </summary>
        [Range(0, 100)]
        [SerializeField] int weight = 50;
        public RaceModel race;

        public int Weight => weight;
        public RaceModel Value => race;
    }
}
