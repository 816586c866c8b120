/*
 * Pairs a trader with an integer weight, both exposed read-only through IWeightable.
 */
using System;
using Rendania.Model.Trade;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [Serializable]
    public class TraderChance : IWeightable<TraderModel>
    {
        [SerializeField]
        private TraderModel trader;

        /// <summary>
        /// Range only limits editing in the inspector to 1–100; the default is 10.
        /// </summary>
        [Range(1, 100)]
        [SerializeField]
        private int weight = 10;
        public int          Weight => weight;
        public TraderModel Value  => trader;
    }
}
