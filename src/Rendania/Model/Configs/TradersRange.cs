/*
 * Pairs a minimum city score with the weighted trader chances listed for it.
 */
using System;
using Rendania.Model.Trade;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [Serializable]
    public class TradersRange
    {
        public int         minCityScore;
        public TraderChance[] weights;
    }
}
