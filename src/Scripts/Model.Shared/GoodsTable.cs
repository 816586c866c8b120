using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Tables/Goods Table")]
    public class GoodsTable : SO
    {
        [Tooltip("Min & max amount of goods drawn from the table")]
        public Vector2Int amounts = Vector2Int.one;
        public GoodRefWeight[] goods = new GoodRefWeight[0];

        public List<Good> GetRandom(System.Random rng) =>
            goods.GetWeightedList<Good, GoodRefWeight>(DrawAmount(rng), g => true, rng);

        int DrawAmount(System.Random rng) => Mathf.Min(rng.Next(amounts.x, amounts.y + 1), goods.Length);
    }
}
