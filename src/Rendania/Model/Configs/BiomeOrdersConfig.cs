/*
 * Order settings for a biome: the timedOrders pair, the order slots, and how many picks are
 * offered, three by default.
 */
using Rendania.Model.Orders;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Biome Orders")]
    public class BiomeOrdersConfig : SO
    {
        public Vector2Int timedOrders;
        public OrderSlotModel[]  ordersSlots;
        public int  picks = 3;
    }
}
