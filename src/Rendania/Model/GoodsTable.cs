/*
 * Weighted table of goods that draws a random list of goods. The count comes from DrawAmount with
 * the entry count, and no entry is filtered out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Tables/Goods Table")]
    public class GoodsTable : WeightedTable
    {
        public GoodRefWeight[] goods = new GoodRefWeight[0];

        public List<Good> GetRandom(System.Random rng) =>
            goods.GetWeightedList<Good, GoodRefWeight>(DrawAmount(rng, goods.Length), g => true, rng);
    }
}
