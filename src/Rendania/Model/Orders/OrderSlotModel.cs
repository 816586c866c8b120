/*
 * Serializable slot settings pairing allowed difficulties with a tier and an activeFrom value.
 */
using System;

namespace Rendania.Model.Orders
{
    [Serializable]
    public class OrderSlotModel
    {
        public OrderDifficulty difficulties = default;
        public float activeFrom = default;
        public OrderTierModel tier = default;
    }
}
